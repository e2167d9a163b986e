/*
 * Prepares shift notes for display and opens the notes page. GetShiftNotesGroups turns raw notes
 * into one flat list for a grouped view: a header for each business date, followed by that date's
 * notes, with blank subjects and texts replaced by placeholder labels. LoadShiftNote awaits a
 * fetch supplied by the caller. If any returned note has a business date it pushes ShiftNotesPage;
 * otherwise it shows a removed-note alert and has the view model repopulate. GetMockShiftNotes
 * supplies fixed sample notes dated today and tomorrow.
 */
using Common;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Common.Services;
using Common.ViewModels;
using NordaTia.Models.ShiftNotes;
using NordaTia.Pages.ShiftNotes;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.ShiftNotes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NordaTia.Infrastructure.Helpers
{
    public static class ShiftNotesHelper
    {
        /// <summary>
        /// Notes whose BusinessDate does not parse as a date are dropped before grouping. Strings
        /// that parse to the same DateTime share a group, and groups keep the order in which their
        /// dates first appear. Input with no parseable notes gives an empty list.
        /// </summary>
        public static IList<BaseViewModel> GetShiftNotesGroups(IEnumerable<ShiftNoteModel> shiftNotes)
        {
            var groups = shiftNotes
                .Where(x => DateTime.TryParse(x.BusinessDate, out var _))
                .GroupBy(x => DateTime.Parse(x.BusinessDate))
                .ToList();

            var items = new List<BaseViewModel>();

            for (var i = 0; i < groups.Count; i++)
            {
                var group = groups[i];

                var headerModel = new ShiftNotesGroupViewModel
                {
                    BusinessDate = group.Key
                };

                items.Add(headerModel);

                // Holds the previous note's location so the location line shows only on the first
                // note of each run. It resets for each date group, so a group's first note shows
                // its location unless that location is empty.
                var locationName = string.Empty;
                // Sorting by location and then by send time puts notes for the same location next
                // to each other, and the IsLocationVisible check depends on that. E.g. locations
                // A, B, A become A, A, B, and only the first A and the B show a location.
                var notes = group.OrderBy(x => x.LocationName).ThenBy(x => x.SendDateTime).ToList();

                for (int j = 0; j < notes.Count(); j++)
                {
                    var shiftNote = notes.ElementAt(j);

                    var model = new ShiftNoteViewModel
                    {
                        HighImportance = shiftNote.HighImportance,
                        IsLocationVisible = locationName != shiftNote.LocationName,
                        LocationName = shiftNote.LocationName,
                        SentBy = string.Format(Labels.SentBy, shiftNote.SendDateTime.LocalDateTime.ToShortDateString(), shiftNote.SenderName),
                        Subject = shiftNote.Subject,
                        MessageText = shiftNote.MessageText
                    };

                    // Runs before the item is added, so blank fields already have their flags and
                    // placeholder text when the list is shown.
                    PrepareIncorrectFields(ref model);

                    locationName = shiftNote.LocationName;
                    items.Add(model);
                }
            }

            return items;
        }

        /// <summary>
        /// Every sample note uses the current time. Four fall on today and two on tomorrow, and one
        /// has neither subject nor message text, which exercises the placeholder labels.
        /// </summary>
        public static IList<ShiftNoteModel> GetMockShiftNotes()
        {
            var dataModel = new List<ShiftNoteModel>
            {
                new ShiftNoteModel
                {
                    BusinessDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    HighImportance = true,
                    LocationName = "003751 SAMPLETOWN/CENTRAL/N FIRST ST (XYZ)",
                    MessageText = "Today the cafe will be closed after 3 hours of\nwedding service. There will be under 30 people",
                    SendDateTime = DateTime.Now,
                    SenderName = "Jane Sample",
                    Subject = "Wedding is coming",
                },
                new ShiftNoteModel
                {
                    BusinessDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    HighImportance = true,
                    LocationName = "003751 SAMPLETOWN/CENTRAL/N FIRST ST (XYZ)",
                    SendDateTime = DateTime.Now,
                    SenderName = "Jane Sample",
                },
                new ShiftNoteModel
                {
                    BusinessDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    HighImportance = true,
                    LocationName = "003754 Location 1",
                    MessageText = "After 11:00 we will be open for everyone till 6:00 AM",
                    SendDateTime = DateTime.Now,
                    SenderName = "Jane Sample",
                    Subject = "New request from wedding organizers",
                },
                new ShiftNoteModel
                {
                    BusinessDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    HighImportance = false,
                    LocationName = "003751 SAMPLETOWN/CENTRAL/N FIRST ST (XYZ)",
                    MessageText = "Today the cafe will be closed after 3 hours of\nwedding service. There will be under 30 people",
                    SendDateTime = DateTime.Now,
                    SenderName = "Jane Sample",
                    Subject = "Wedding is coming",
                },
                new ShiftNoteModel
                {
                    BusinessDate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"),
                    HighImportance = true,
                    LocationName = "003751 SAMPLETOWN/CENTRAL/N FIRST ST (XYZ)",
                    MessageText = "Today the cafe will be closed after 3 hours of\nwedding service. There will be under 30 people",
                    SendDateTime = DateTime.Now,
                    SenderName = "Jane Sample",
                    Subject = "Wedding is coming",
                },
                new ShiftNoteModel
                {
                    BusinessDate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"),
                    HighImportance = true,
                    LocationName = "003751 SAMPLETOWN/CENTRAL/N FIRST ST (XYZ)",
                    MessageText = "Today the cafe will be closed after 3 hours of\nwedding service. There will be under 30 people",
                    SendDateTime = DateTime.Now,
                    SenderName = "Jane Sample",
                    Subject = "Wedding is coming",
                },
            };

            return dataModel;
        }

        /// <summary>
        /// The fetch arrives as a task and is only awaited here. IsLoading is set on entry and
        /// cleared on each of the three branches before any awaited UI work.
        /// </summary>
        public static async Task LoadShiftNote(Task<ServiceResult<IList<ShiftNoteModel>>> GetShiftNotesAsync, DateTime date, BasePageViewModel viewModel, bool isMyShift)
        {
            viewModel.IsLoading = true;

            var response = await GetShiftNotesAsync.ConfigureAwait(false);

            if (response.Success)
            {
                // A successful result in which no note has a business date, including an empty
                // list, is treated as the note having been removed. The user is alerted and the
                // view model repopulates.
                if (response.Data.Any(t => !string.IsNullOrEmpty(t.BusinessDate)))
                {
                    viewModel.IsLoading = false;
                    // The page is built from the date and the isMyShift flag; the fetched notes
                    // are not passed to it.
                    await Nav.Instance.Push(() => new ShiftNotesPage(date, isMyShift)).ConfigureAwait(false);
                }
                else
                {
                    viewModel.IsLoading = false;
                    await ShowNoteRemovedAlert().ConfigureAwait(false);
                    viewModel.PopulateData();
                }
            }
            else
            {
                viewModel.IsLoading = false;
                // A failed result goes to the app-wide error display.
                await BaseApp.ShowError(response).ConfigureAwait(false);
            }
        }

        public static async Task ShowNoteRemovedAlert()
        {
            // The surrounding awaits use ConfigureAwait(false), so this code may resume off the UI
            // thread. The alert is therefore marshalled to the main thread before DisplayAlert
            // runs.
            await DeviceExtensions.BeginInvokeOnMainThreadAsync(async () =>
            {
                await BaseApp.NavPage.DisplayAlert(Labels.Alert, Labels.ShiftNoteRemoved, CommonLabels.Ok).ConfigureAwait(false);
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Works on the view model passed by reference. A subject that is null, empty or whitespace
        /// is flagged and replaced with the no-subject label; otherwise it is trimmed. Message text
        /// gets the same check and placeholder but keeps its whitespace, so "  Hi " stays as it is,
        /// while a subject of "  Hi " becomes "Hi".
        /// </summary>
        private static void PrepareIncorrectFields(ref ShiftNoteViewModel shiftNote)
        {
            var isSubjectEmpty = string.IsNullOrEmpty(shiftNote.Subject) || string.IsNullOrWhiteSpace(shiftNote.Subject);
            shiftNote.IsSubjectEmpty = isSubjectEmpty;
            shiftNote.Subject = isSubjectEmpty ? Labels.NoSubject : shiftNote.Subject.Trim();

            var isMessageTextEmpty = string.IsNullOrEmpty(shiftNote.MessageText) || string.IsNullOrWhiteSpace(shiftNote.MessageText);
            shiftNote.IsMessageTextEmpty = isMessageTextEmpty;
            shiftNote.MessageText = isMessageTextEmpty ? Labels.NoShiftNote : shiftNote.MessageText;
        }
    }
}
