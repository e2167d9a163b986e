/*
 * One shift note as data: a business date held as a string, an importance flag, location, sender,
 * subject, message text and a send time that carries its UTC offset.
 */
using System;

namespace NordaTia.Models.ShiftNotes
{
    public class ShiftNoteModel
    {
        public string BusinessDate { get; set; }

        public bool HighImportance { get; set; }

        public string LocationName { get; set; }

        public string MessageText { get; set; }

        public DateTimeOffset SendDateTime { get; set; }

        public string SenderName { get; set; }

        public string Subject { get; set; }
    }
}
