/*
 * Holds the business date of one shift-notes group and formats it for display as the localized
 * business-date label, a space, then the date's short form.
 */
using Common.ViewModels;
using NordaTia.Resources.Multilingual;
using System;

namespace NordaTia.ViewModels.ShiftNotes
{
    public class ShiftNotesGroupViewModel : BaseViewModel
    {
        public DateTime BusinessDate { get; set; }
        public string BusinessDateString => GetBusinessDateString();

        public bool IsRefreshed { get; set; }

        private string GetBusinessDateString() =>
            $"{Labels.BusinessDate} {BusinessDate.ToShortDateString()}";
    }
}
