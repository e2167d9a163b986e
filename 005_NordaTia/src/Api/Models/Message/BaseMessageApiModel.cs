/*
 * Holds the fields shared by the message models; Id is virtual so each derived model can rename it
 * or drop it from JSON.
 */
using System;

namespace NordaTia.Api.Models.Message
{
    public class BaseMessageApiModel
    {
        public virtual long? Id { get; set; }

        public DateTime SendDateTime { get; set; }

        public bool HighImportance { get; set; }

        public DateTime? BusinessDate { get; set; }
    }
}
