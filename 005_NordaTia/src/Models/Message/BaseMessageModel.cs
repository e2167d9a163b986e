/*
 * Fields shared by inbox, sent, new and detailed messages. BusinessDate is optional, while
 * SendDateTime is not nullable.
 */
using System;

namespace NordaTia.Models.Message
{
    public class BaseMessageModel
    {
        public long Id { get; set; }

        public string Subject { get; set; }

        public DateTime SendDateTime { get; set; }

        public bool HighImportance { get; set; }

        public DateTime? BusinessDate { get; set; }
    }
}
