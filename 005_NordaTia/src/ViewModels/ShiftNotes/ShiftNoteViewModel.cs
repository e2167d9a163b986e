/*
 * Display model for one shift note: location, importance, subject, sender and message text. Label
 * styles are picked from the app's style resources. SubjectStyle and MessageStyle switch to their
 * empty-text variants when the matching IsSubjectEmpty or IsMessageTextEmpty flag is set.
 */
using static Common.Resources.AppResources;
using Common.ViewModels;
using NordaTia.Resources;

namespace NordaTia.ViewModels.ShiftNotes
{
    public class ShiftNoteViewModel : BaseViewModel
    {
        private string _locationName;
        private bool _isFirstNote;
        private bool _highImportance;
        private string _subject;
        private string _sentBy;
        private string _messageText;

        public string Id { get; set; }

        public bool Visible { get; set; }

        public string LocationName
        {
            get => _locationName;
            set => SetProperty(ref _locationName, value);
        }

        /// <summary>
        /// IsLocationVisible is backed by the _isFirstNote field, so both names refer to the same
        /// value.
        /// </summary>
        public bool IsLocationVisible
        {
            get => _isFirstNote;
            set => SetProperty(ref _isFirstNote, value);
        }

        public bool HighImportance
        {
            get => _highImportance;
            set => SetProperty(ref _highImportance, value);
        }

        public string Subject
        {
            get => _subject;
            set => SetProperty(ref _subject, value);
        }

        /// <summary>
        /// A plain auto-property with no change notification. SubjectStyle reads it on access, so
        /// it must be set before the style is bound.
        /// </summary>
        public bool IsSubjectEmpty { get; set; }

        public string SentBy
        {
            get => _sentBy;
            set => SetProperty(ref _sentBy, value);
        }

        public string MessageText
        {
            get => _messageText;
            set => SetProperty(ref _messageText, value);
        }

        /// <summary>
        /// The same holds here: set this flag before MessageStyle is bound, because changing it
        /// later announces nothing.
        /// </summary>
        public bool IsMessageTextEmpty { get; set; }

        /// <summary>
        /// Resolved on every read. Subject changes notify, but the style does not, because it
        /// depends only on IsSubjectEmpty.
        /// </summary>
        public LabelStyle SubjectStyle =>
            IsSubjectEmpty ? AppResources.Styles.ShiftNotesEmptySubjectStyle : AppResources.Styles.ShiftNotesSubjectStyle;

        public LabelStyle MessageStyle =>
            IsMessageTextEmpty ? AppResources.Styles.ShiftNotesEmptyMessageStyle : AppResources.Styles.ShiftNotesMessageStyle;
    }
}
