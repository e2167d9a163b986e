/*
 * Holds the header state of a message details view: subject, importance, location, business date
 * and recipients, plus the toggles that show or hide them. ExpandCollapseCommand flips IsExpanded.
 * ShowGroupCommand and HideGroupCommand drive the group panel: a tapped recipient id picks a name
 * from Recipients and a formatted member list from AllRecipients, and IsGroupVisible tracks
 * whether that panel is open. IsRecipientsVisible and IsGroupVisible are linked, so hiding the
 * recipients also closes the group panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Common.Infrastructure;
using Common.ViewModels;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.Message;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.MessageDetails
{
    public class HeaderViewModel : BaseViewModel
    {
        #region -- Private helpers -

        private IEnumerable<RecipientModel> _recipients;

        private ICommand _showGroupCommand;

        private ICommand _hideGroupCommand;

        private ICommand _expandCollapseCommand;

        private bool _isExpanded;

        private bool _isHighImportance;

        private bool _isGroupVisible;

        private bool _isRecipientsVisible;

        private FormattedString _groupRecipients;

        private string _subject;

        private string _location;

        private string _group;

        private DateTime? _businesDate;

        #endregion

        #region -- Public properties --

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public IEnumerable<RecipientModel> Recipients
        {
            get => _recipients;
            set => SetProperty(ref _recipients, value);
        }

        /// <summary>
        /// A plain auto-property with no change notification. ShowGroupCommand reads it at the
        /// moment it runs, to build GroupRecipients from the entries with the tapped id.
        /// </summary>
        public IEnumerable<RecipientModel> AllRecipients { get; set; }

        public FormattedString GroupRecipients
        {
            get => _groupRecipients;
            set => SetProperty(ref _groupRecipients, value);
        }

        public string Subject
        {
            get => _subject;
            set => SetProperty(ref _subject, value);
        }

        public bool IsHighImportance
        {
            get => _isHighImportance;
            set => SetProperty(ref _isHighImportance, value);
        }

        public DateTime? BusinessDate
        {
            get => _businesDate;
            set
            {
                // BusinessDateString is computed from this value, so its change is raised only
                // when the date actually changes.
                if (SetProperty(ref _businesDate, value))
                {
                    OnPropertyChanged(nameof(BusinessDateString));
                }
            }
        }

        public string BusinessDateString
        {
            get
            {
                // Empty when no date is set. Otherwise it is the localized label, a space, and the
                // date in the current culture's short date pattern ("d").
                return BusinessDate == null
                    ? string.Empty
                    : Labels.BusinessDate + " " + BusinessDate.Value.ToString("d");
            }
        }

        public string Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        public string Group
        {
            get => _group;
            set => SetProperty(ref _group, value);
        }

        public bool IsGroupVisible
        {
            get => _isGroupVisible;
            set => SetProperty(ref _isGroupVisible, value);
        }

        public bool IsRecipientsVisible
        {
            get => _isRecipientsVisible;
            set
            {
                if (SetProperty(ref _isRecipientsVisible, value))
                {
                    // Hiding the recipients (value false) also closes the group panel. Showing
                    // them leaves IsGroupVisible as it was, so a panel closed this way stays
                    // closed: with the group open, setting false and then true leaves the group
                    // closed.
                    IsGroupVisible &= value;
                }
            }
        }

        #endregion

        #region -- Commands --

        public ICommand ExpandCollapseCommand => _expandCollapseCommand ?? (_expandCollapseCommand = new ThreadSafeCommand(() =>
        {
            IsExpanded = !IsExpanded;
        }));

        /// <summary>
        /// Takes the tapped recipient id as the command parameter; anything that isn't a boxed long
        /// is ignored.
        /// </summary>
        public ICommand ShowGroupCommand => _showGroupCommand ?? (_showGroupCommand = new ThreadSafeCommand((object id) =>
        {
            if (id is long recipientId)
            {
                // Null when no entry in Recipients has this id.
                var newGroup = Recipients.FirstOrDefault(x => x.Id == recipientId)?.Name;

                // Tapping the group that is already open closes its panel. Any other tap replaces
                // the group name and member list and opens the panel.
                if (IsGroupVisible && Group == newGroup)
                {
                    IsGroupVisible = false;
                }
                else
                {
                    Group = newGroup;
                    // Members are the AllRecipients entries whose Id equals the tapped id, passed
                    // with the group name label style.
                    GroupRecipients = RecipientHelper.CreateString(AllRecipients?.Where(x => x.Id == recipientId), Resources.AppResources.Styles.MessageDetails.GroupNameLabelStyle);
                    IsGroupVisible = true;
                }
            }
        }));

        public ICommand HideGroupCommand => _hideGroupCommand ?? (_hideGroupCommand = new ThreadSafeCommand(() =>
            {
                IsGroupVisible = false;
            }));

        #endregion
    }
}
