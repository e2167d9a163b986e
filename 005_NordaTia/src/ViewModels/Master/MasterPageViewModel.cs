/*
 * Drives the side menu: a header with the user's name and avatar, navigation options, a
 * verification link and footer links. PopulateData builds the option list once, and
 * NavigateDefaultPage opens My Schedule when nothing is selected. While the parent page is
 * visible, MessagingCenter subscriptions refresh the avatar and apply side-menu updates. Each
 * update sets bubble counts, the verify link, item texts and whether Message Center is listed,
 * then rebuilds the footer links if needed. OnParentAppearing and OnParentDisappearing pair the
 * subscribe and unsubscribe calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autofac;
using Common;
using Common.Infrastructure;
using Common.Infrastructure.DataServices;
using Common.Infrastructure.DataServices.Interfaces;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.Resources.Multilingual;
using Common.Services;
using Common.UI.ViewModels.Master;
using Common.ViewModels;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Pages.AvailableShifts;
using NordaTia.Pages.ChangeLanguage;
using NordaTia.Pages.EmployeeList;
using NordaTia.Pages.MessageCenter;
using NordaTia.Pages.MyProfile;
using NordaTia.Pages.MySchedule;
using NordaTia.Pages.MyShiftsWorked;
using NordaTia.Pages.MyTime;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;

namespace NordaTia.ViewModels.Master
{
    public class MasterPageViewModel : CrossCuttingMasterPageViewModel
    {
        /// <summary>
        /// The option fields keep references so that UpdateMenu can change counts and texts and
        /// re-insert the Message Center item after it has been removed from Options.
        /// </summary>
        private bool _isVerificationNecessary;
        private string _verifyItemText;
        private MasterOptionCellViewModel _myScheduleItem;
        private MasterOptionCellViewModel _myTimeItem;
        private OptionWithBubbleCellViewModel _availableShiftsItem;
        private OptionWithBubbleCellViewModel _messageCenterItem;
        private MasterOptionCellViewModel _employeeListItem;
        private OptionWithBubbleCellViewModel _myShiftsWorkedItem;
        private FooterItemViewModel _changeLanguageItem;
        private FooterLinkItemViewModel _conditionOfUseItem;
        private FooterLinkItemViewModel _privacyNoticeItem;

        private SideMenuService SideMenuService { get; } = IoC.Container.Resolve<SideMenuService>();

        private ProfileService ProfileService { get; } = IoC.Container.Resolve<ProfileService>();

        private EmployeeListService employeeListService { get; } = IoC.Container.Resolve<EmployeeListService>();

        public string FirstName { get; }

        public string LastName { get; }

        /// <summary>
        /// Read fresh from ProfileService on each access; the avatar message only re-raises this
        /// property.
        /// </summary>
        public ImageSource AvatarImageSource => ProfileService.GetAvatarSource();

        public override void SelectHeader()
        {
            HeaderCommand?.Execute(null);
        }

        /// <summary>
        /// A new command is built on each read. Passing null as the tapped option makes ChangePage
        /// mark the header as selected.
        /// </summary>
        public ICommand HeaderCommand => new ThreadSafeCommand(() =>
        {
            ChangePage(typeof(MyProfilePage), null);
            CloseMasterCommand?.Execute(null);
        });

        /// <summary>
        /// The menu closes before verification starts. Only the "nothing to verify" error hides the
        /// link; any other outcome leaves it as it was.
        /// </summary>
        public ICommand VerifyCommand => new ThreadSafeCommand(async () =>
        {
            CloseMasterCommand?.Execute(null);
            var result = await ProfileHelper.VerifyAccountAsync().ConfigureAwait(false);
            if (ProfileHelper.IsNothingToVerifyError(result.Error))
            {
                IsVerificationNecessary = false;
            }
        });

        public bool IsVerificationNecessary
        {
            get => _isVerificationNecessary;
            set => SetProperty(ref _isVerificationNecessary, value);
        }

        public string VerifyItemText
        {
            get => _verifyItemText;
            set => SetProperty(ref _verifyItemText, value);
        }

        public IList<FooterItemViewModel> FooterLinks { get; private set; }

        /// <summary>
        /// CurrentUser is read once, so FirstName and LastName don't follow later changes to the
        /// user.
        /// </summary>
        public MasterPageViewModel()
        {
            var user = IoC.Container.Resolve<ILoginService>().CurrentUser;
            FirstName = user.FirstName;
            LastName = user.LastName;
        }

        /// <summary>
        /// The null check makes the list be built only once. Options must exist after
        /// base.PopulateData, because items are added right after it. The resulting order puts My
        /// Schedule at index 0 and Message Center at index 4, which NavigateDefaultPage and
        /// UpdateMenu depend on.
        /// </summary>
        public override void PopulateData()
        {
            if (Options == null)
            {
                base.PopulateData();

                Options.Add(_myScheduleItem = new MasterOptionCellViewModel
                {
                    ClassId = "MenuItem_MySchedule",
                    Text = Labels.MySchedule,
                    RestoringTag = nameof(MySchedulePage),
                    Command = new ThreadSafeCommand(tappedItem => ChangePage(typeof(MySchedulePage), tappedItem))
                });

                // Besides navigating, this item gets the calendar settings reset as its TapAction.
                Options.Add(_myTimeItem = new MasterOptionCellViewModel
                {
                    ClassId = "MenuItem_MyTime",
                    Text = Labels.MyTime,
                    RestoringTag = nameof(MyTimePage),
                    Command = new ThreadSafeCommand(tappedItem => ChangePage(typeof(MyTimePage), tappedItem)),
                    TapAction = AppSettings.Instance.CalendarSettings.Reset,
                });

                // The bubble items start without a count; UpdateMenu fills in their Count values.
                Options.Add(_availableShiftsItem = new OptionWithBubbleCellViewModel
                {
                    ClassId = "MenuItem_AvailableShifts",
                    Text = Labels.AvailableShifts,
                    RestoringTag = nameof(AvailableShiftsPage),
                    Command = new ThreadSafeCommand(tappedItem => ChangePage(typeof(AvailableShiftsPage), tappedItem)),
                });

                Options.Add(_myShiftsWorkedItem = new OptionWithBubbleCellViewModel
                {
                    ClassId = "MenuItem_MyShiftsWorked",
                    Text = Labels.MyShiftsWorked,
                    RestoringTag = nameof(MyShiftsWorkedPage),
                    Command = new ThreadSafeCommand(tappedItem => ChangePage(typeof(MyShiftsWorkedPage), tappedItem)),
                });

                Options.Add(_messageCenterItem = new OptionWithBubbleCellViewModel
                {
                    ClassId = "MenuItem_MessageCenter",
                    Text = Labels.MessageCenter,
                    RestoringTag = nameof(MessageCenterPage),
                    Command = new ThreadSafeCommand(tappedItem => ChangePage(typeof(MessageCenterPage), tappedItem))
                });

                Options.Add(_employeeListItem = new MasterOptionCellViewModel
                {
                    ClassId = "MenuItem_EmployeeList",
                    Text = Labels.EmployeeList,
                    RestoringTag = nameof(EmployeeListPage),
                    Command = new ThreadSafeCommand(tappedItem =>
                    {
                        // The filter is cleared before navigating, so the list always opens
                        // unfiltered from the menu.
                        employeeListService.ClearFilter();
                        ChangePage(typeof(EmployeeListPage), tappedItem);
                    })
                });
            }
        }

        /// <summary>
        /// Runs only when no option and not the header is selected. Options[0] is passed as the
        /// tapped item, which is the schedule item while it stays first.
        /// </summary>
        public override void NavigateDefaultPage()
        {
            if (!Options.Any(opt => opt.IsSelected) && !IsHeaderSelected)
            {
                _myScheduleItem.Command.Execute(Options[0]);
            }
        }

        /// <summary>
        /// Subscriptions are added after the base call and removed before it on disappearing, so
        /// messages are handled only while the parent is visible.
        /// </summary>
        public override void OnParentAppearing()
        {
            base.OnParentAppearing();

            SubscribeMessageCenter();
        }

        public override void OnParentDisappearing()
        {
            UnsubscribeMessageCenter();

            base.OnParentDisappearing();
        }

        /// <summary>
        /// A null tapped option means header navigation, so an option tap clears IsHeaderSelected
        /// and a header tap sets it.
        /// </summary>
        protected override void ChangePage(Type pageType, object tappedOption)
        {
            base.ChangePage(pageType, tappedOption);

            IsHeaderSelected = tappedOption == null;
        }

        private void SubscribeMessageCenter()
        {
            MessagingCenter.Subscribe<ProfileService>(this, "AvatarUpdateKey", sender =>
            {
                OnPropertyChanged(nameof(AvatarImageSource));
            });

            // The message's model argument is ignored; UpdateMenu reads SideMenuService's current
            // model instead.
            MessagingCenter.Subscribe<SideMenuService, Models.SideMenuInfoModel>(this, "SideMenuUpdateKey",
                (sender, oldModel) =>
                {
                    UpdateMenu();
                });
        }

        private void UnsubscribeMessageCenter()
        {
            MessagingCenter.Unsubscribe<SideMenuService, Models.SideMenuInfoModel>(this, "SideMenuUpdateKey");
            MessagingCenter.Unsubscribe<ProfileService>(this, "AvatarUpdateKey");
        }

        private void UpdateMenu()
        {
            var sideMenuModel = SideMenuService.SideMenuInfoModel;
            // When both the email and phone links should show, the email text wins. When neither
            // should show, VerifyItemText keeps its previous value.
            IsVerificationNecessary = sideMenuModel.VerifyEmailLinkShouldBeDisplayed ||
                                      sideMenuModel.VerifyPhoneLinkShouldBeDisplayed;
            if (IsVerificationNecessary)
            {
                VerifyItemText = sideMenuModel.VerifyEmailLinkShouldBeDisplayed
                    ? Labels.VerifyEmail
                    : Labels.VerifyPhone;
            }

            _availableShiftsItem.Count = sideMenuModel.AvailableShiftsCount;
            _myShiftsWorkedItem.Count = sideMenuModel.MyShiftsWorkedCount;
            _messageCenterItem.Count = sideMenuModel.UnreadMessagesCount;

            // Side bar menu items
            _myScheduleItem.Text = Labels.MySchedule;
            // Texts are reassigned from Labels on every update, so the items pick up the current
            // localized strings.
            _myTimeItem.Text = Labels.MyTime;
            _availableShiftsItem.Text = Labels.AvailableShifts;
            _myShiftsWorkedItem.Text = Labels.MyShiftsWorked;
            _messageCenterItem.Text = Labels.MessageCenter;
            _employeeListItem.Text = Labels.EmployeeList;

            // Options is changed on the main thread and asynchronously, so UpdateFooterLinks below
            // may run before this block does.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The item is inserted only when Message Center is enabled and not already listed.
                // Index 4 puts it back after My Shifts Worked, assuming the earlier items are
                // present.
                if (sideMenuModel.MessageCenterEnabled && !Options.Contains(_messageCenterItem))
                {
                    // The removed item can still be flagged as selected. If another option is
                    // selected, the flag is cleared so that two items don't show as selected after
                    // the insert.
                    if (_messageCenterItem.IsSelected)
                    {
                        if (Options.Any(item => item.IsSelected))
                        {
                            _messageCenterItem.IsSelected = false;
                        }
                    }

                    Options.Insert(4, _messageCenterItem);
                }
                else if (!sideMenuModel.MessageCenterEnabled)
                {
                    // Remove is a no-op when the item is already absent.
                    Options.Remove(_messageCenterItem);
                }
            });

            UpdateFooterLinks(sideMenuModel);
        }

        private void UpdateFooterLinks(Models.SideMenuInfoModel sideMenuModel)
        {
            if (_changeLanguageItem == null)
            {
                // The Change Language item is created once and reused across rebuilds, always as
                // the first footer entry.
                _changeLanguageItem = new FooterItemViewModel
                {
                    Title = Labels.ChangeLanguage,
                    Command = new ThreadSafeCommand(async () => await Nav.Instance.Push(() => new ChangeLanguagePage()).ConfigureAwait(false))
                };
            }

            var url1 = _conditionOfUseItem?.Url;
            var url2 = _privacyNoticeItem?.Url;
            
            // The list is rebuilt when either URL differs or either current URL is blank. For
            // example, if the privacy link never arrives, url2 stays null and the list is rebuilt
            // on every update.
            var urlsAreChanged = url1 != sideMenuModel.ConditionOfUseLink || url2 != sideMenuModel.PrivacyNoticeLink;
            var isFooterLinksNotInitialized = string.IsNullOrWhiteSpace(url1) || string.IsNullOrWhiteSpace(url2);
            
            if (urlsAreChanged || isFooterLinksNotInitialized)
            {
                // A new list replaces FooterLinks and is announced with OnPropertyChanged. It is
                // then followed by the conditions and privacy entries, each only if its link is
                // non-blank.
                FooterLinks = new List<FooterItemViewModel>
                {
                    _changeLanguageItem
                };

                if (!string.IsNullOrWhiteSpace(sideMenuModel.ConditionOfUseLink))
                {
                    FooterLinks.Add(_conditionOfUseItem = new FooterLinkItemViewModel
                    {
                        Url = sideMenuModel.ConditionOfUseLink,
                    });
                }
                else
                {
                    _conditionOfUseItem = null;
                }

                if (!string.IsNullOrWhiteSpace(sideMenuModel.PrivacyNoticeLink))
                {
                    FooterLinks.Add(_privacyNoticeItem = new FooterLinkItemViewModel
                    {
                        Url = sideMenuModel.PrivacyNoticeLink,
                    });
                }
                else
                {
                    _privacyNoticeItem = null;
                }

                OnPropertyChanged(nameof(FooterLinks));
            }
            
            // Titles are set on every call, including when the list was not rebuilt, so they
            // follow the current labels. New link items get their titles only here.
            if (_changeLanguageItem != null)
            {
                _changeLanguageItem.Title = Labels.ChangeLanguage;
            }
            
            if (_conditionOfUseItem != null)
            {
                _conditionOfUseItem.Title = Labels.ConditionsOfUse;
            }
            
            if (_privacyNoticeItem != null)
            {
                _privacyNoticeItem.Title = Labels.PrivacyNotice;
            }
        }

        /// <summary>
        /// Footer entry with a change-notifying Title and a Command that is set from outside.
        /// </summary>
        public class FooterItemViewModel : BaseViewModel
        {
            private string _title;

            public string Title
            {
                get => _title;
                set => SetProperty(ref _title, value);
            }

            public ICommand Command { get; set; }
        }

        public class FooterLinkItemViewModel : FooterItemViewModel
        {
            public FooterLinkItemViewModel()
            {
                // Url is read when the command runs, so setting it after construction works.
                Command = new ThreadSafeCommand(() =>
                {
                    // new Uri throws on a null or malformed Url. That exception, and any from
                    // OpenUri, shows an alert, which is not awaited.
                    try
                    {
                        DependencyService.Resolve<IDeviceInfoService>().OpenUri(new Uri(Url));
                    }
                    catch (Exception)
                    {
                        BaseApp.NavPage.DisplayAlert(Labels.Alert, Labels.CannotOpenThePage, CommonLabels.Ok);
                    }
                });
            }

            public string Url { get; set; }
        }
    }
}
