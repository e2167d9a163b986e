/*
 * Shows one employee's details: name, home location, a styled line of positions and a list of
 * phone and email contacts, with the avatar fetched separately. EmployeeModel must be assigned
 * before the page loads, because PopulateDataAsync, the commands and LoadUserAvatarAsync all read
 * it. On the first load SetData copies model fields into bindable properties. It also builds
 * contact rows that share the lazily created SMS, phone and email commands, which pass the model's
 * phone number or email to ComunicationHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Common.Analytics;
using Common.Infrastructure;
using Core.Collections;
using NordaTia.Infrastructure.DataServices;
using NordaTia.Infrastructure.Helpers;
using NordaTia.Models.EmployeeList;
using NordaTia.Resources.Multilingual;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;
using Command = Common.Infrastructure.ThreadSafeCommand;

namespace NordaTia.ViewModels.EmployeeDetails
{
    [AnalyticsPage("EmployeeDetails")]
    public class EmployeeDetailsViewModel : BaseNavigationPageViewModel
    {
        protected readonly EmployeeListService EmployeeListService;

        private string _employeeName;

        private string _homeLocation;

        private FormattedString _primaryPosition;

        public byte[] AvatarImage { get; set; }

        public EmployeeModel EmployeeModel { get; set; }

        /// <summary>
        /// Recomputed on every read; LoadUserAvatarAsync raises its change notification after
        /// storing new bytes.
        /// </summary>
        public ImageSource AvatarImageSource => GetAvatarImageSource();

        public string EmployeeName
        {
            get => _employeeName;
            set => SetProperty(ref _employeeName, value);
        }

        public string HomeLocation
        {
            get => _homeLocation;
            set => SetProperty(ref _homeLocation, value);
        }

        public ExtendedObservableCollection<BasesContactInfoViewModel> ContactsSource { get; } = new ExtendedObservableCollection<BasesContactInfoViewModel>();

        public FormattedString Positions
        {
            get => _primaryPosition;
            set => SetProperty(ref _primaryPosition, value);
        }

        private ICommand _emailCommand;

        private ICommand _smsComand;

        private ICommand _phoneCommand;

        /// <summary>
        /// Each command is created on first access and cached, so the contact rows built in SetData
        /// and any other binding receive the same instance.
        /// </summary>
        public ICommand EmailCommand =>
            _emailCommand ?? (_emailCommand = new Command(async () =>
            {
                await ComunicationHelper.OpenEmailCliestAsync(EmployeeModel.Email)
                                        .ConfigureAwait(continueOnCapturedContext: false);
            }));

        public ICommand SmsComand =>
            _smsComand ?? (_smsComand = new Command(async () =>
            {
                await ComunicationHelper.OpenSmsClientAsync(phone: EmployeeModel.PhoneNumber)
                                        .ConfigureAwait(continueOnCapturedContext: false);
            }));

        public ICommand PhoneCommand =>
            _phoneCommand ?? (_phoneCommand = new Command(() =>
            {
                ComunicationHelper.OpenPhoneDialog(phone: EmployeeModel.PhoneNumber);
            }));

        public EmployeeDetailsViewModel()
        {
            PageTitle = Labels.EmployeeDetails;

            EmployeeListService = IoC.Container.Resolve<EmployeeListService>();
        }

        /// <summary>
        /// Falls back to the bundled "user" image when no avatar bytes are loaded. Otherwise each
        /// stream request gets a fresh MemoryStream over the same byte array, so the image can be
        /// read more than once.
        /// </summary>
        public ImageSource GetAvatarImageSource()
        {
            return AvatarImage != null
                       ? ImageSource.FromStream(() => new System.IO.MemoryStream(AvatarImage))
                       : ImageSource.FromFile("user");
        }

        /// <summary>
        /// Fetches the avatar for the current model as a base64 string. Null or empty leaves the
        /// placeholder in place; anything else is decoded and announced. A string that is not valid
        /// base64 makes Convert.FromBase64String throw FormatException, which propagates to the
        /// caller.
        /// </summary>
        public async Task LoadUserAvatarAsync()
        {
            string base64AvatarImage = await EmployeeListService
                .GetUserImage(model: EmployeeModel)
                .ConfigureAwait(continueOnCapturedContext: false);

            switch (base64AvatarImage)
            {
                case null:
                case "":
                    return;

                default:
                    AvatarImage = Convert.FromBase64String(base64AvatarImage);
                    OnPropertyChanged(nameof(AvatarImageSource));
                    return;
            }
        }

        /// <summary>
        /// Data is set only on the first load, so returning to the page does not add the contact
        /// rows to ContactsSource a second time.
        /// </summary>
        protected override async Task PopulateDataAsync()
        {
            if (IsFirstLoad)
            {
                SetData();
            }
        }

        private void SetData()
        {
            EmployeeName = EmployeeModel.EmployeeName;

            HomeLocation = $"{Labels.Home}: {EmployeeModel.PrimaryLocationName}";

            // All positions except the primary one, matched by Id. A null Positions list becomes
            // an empty list, so the later Any and Join calls never see null.
            List<PositionModel> otherPosition = EmployeeModel.Positions
                                                              ?.Where(x => x.Id != EmployeeModel.PrimaryPosition?.Id)
                                                              .ToList() ?? new List<PositionModel>();

            string primaryPositionName = EmployeeModel.PrimaryPosition?.Name;

            // Example: primary "Manager" with others "Clerk" and "Cashier" gives the styled runs
            // "Manager | " and "Clerk | Cashier". With no other positions, or no primary name, the
            // separator is empty and no dangling bar appears.
            string separator = otherPosition.Any() && !string.IsNullOrEmpty(primaryPositionName) ? " | " : string.Empty;

            Positions = StyleHelper.CreateFormattedString(

                            models: new List<(string text, Common.Resources.AppResources.LabelStyle style)>
                            {
                                (primaryPositionName + separator, AppResources.Styles.EmployeeDetails.EmployeePrimaryPositionStyle),
                                (string.Join(" | ", otherPosition.Select(x => x.Name))
                                    , AppResources.Styles.EmployeeDetails.EmployeeOtherPositionStyle)
                            }
                        );

            // Only contacts with a non-empty value get a row; the phone row carries both the SMS
            // and the call command.
            var contacts = new List<BasesContactInfoViewModel>();

            if(!string.IsNullOrEmpty(EmployeeModel.PhoneNumber))
            {
                contacts.Add(new PhoneContactViewModel
                {
                    Title = Labels.Phone,
                    Value = EmployeeModel.PhoneNumber,
                    SmsCommand = SmsComand,
                    PhoneCommand = PhoneCommand
                });
            }

            if(!string.IsNullOrEmpty(EmployeeModel.Email))
            {
                contacts.Add(new EmailContactViewModel
                {
                    Title = Labels.Email,
                    Value = EmployeeModel.Email,
                    SentEmailCommand = EmailCommand
                });
            }

            // Rows are built first and then added in one AddRange. ContactsSource is bound to the
            // view, so the change is made on the main thread whichever thread runs SetData.
            Device.BeginInvokeOnMainThread(action: () =>
            {
                ContactsSource.AddRange(contacts);
            });
        }
    }
}
