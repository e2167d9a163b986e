/*
 * Groups a list of notes under one business date, held as DateTime in BuisnesDate.
 */
using System;
using System.Collections.Generic;

namespace NordaTia.Models.ShiftNotes
{
    public class ShiftNotes
    {
        public DateTime BuisnesDate { get; set; }

        public IList<ShiftNoteModel> Notes { get; set; }
    }
}
