/*
 * Shows an address-editing form whose text rows and option rows are each bound to a child view
 * model of ManageAddressViewModel, with a pending-status banner above them and a submit button
 * pinned below. Initialize builds the controls, BuildLayout arranges them, and ApplyStyles and
 * AddBindings attach styles and view-model properties; RemoveBindings undoes those bindings in
 * reverse order. While the page is visible the view model stays subscribed, and each appearance
 * asks it to populate its data. SaveState and RestoreState copy the four text fields and the
 * pending and changed flags to and from a PageState.
 */
using Common.Infrastructure.PageRestore.Interfaces;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Pages;
using Common.UI.Pages.Master;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using NordaTia.Resources.Multilingual;
using NordaTia.ViewModels.ManageAddress;
using NordaTia.Views.MyProfile;
using Xamarin.Forms;
using Common.UI.Converters;
using Common.Infrastructure;

namespace NordaTia.Pages.ManageAddress
{
    public class ManageAddressPage : BaseNavigationPage<ManageAddressViewModel>, IRestorablePage<ManageAddressPage.PageState>
    {
        /// <summary>
        /// Banner at the top of the form that shows the fixed pending label, visible only while
        /// ViewModel.IsPending is true.
        /// </summary>
        private ExtendedLabel _statusLabel;
        private RowTextInput _address1ItemView;
        private RowTextInput _address2ItemView;
        private RowTextInput _cityItemView;
        private RowTextInput _zipCodeItemView;
        private RowExtendedOptionView _stateItemView;
        private RowExtendedOptionView _countryItemView;
        private ExtendedButton _submitButton;


        public ManageAddressPage()
            : base(true, false, false, true, false)
        {
        }


        #region IRestorablePage

        /// <summary>
        /// Captures only the text of the two address rows, the city row and the zip row, plus the
        /// two flags; the state and country option rows are not part of the saved state.
        /// </summary>
        public PageState SaveState()
        {
            return new PageState
            {
                Address1 = ViewModel.Address1ItemViewModel.Text,
                Address2 = ViewModel.Address2ItemViewModel.Text,
                City = ViewModel.CityItemViewModel.Text,
                ZipCode = ViewModel.ZipCodeItemViewModel.Text,
                IsPending = ViewModel.IsPending,
                IsChanged = ViewModel.IsChanged
            };
        }

        public void RestoreState(PageState state)
        {
            // IsRestoring is raised before any field is assigned, so it is already true when the
            // text setters below run.
            ViewModel.IsRestoring = true;
            ViewModel.Address1ItemViewModel.Text = state.Address1;
            ViewModel.Address2ItemViewModel.Text = state.Address2;
            ViewModel.CityItemViewModel.Text = state.City;
            ViewModel.ZipCodeItemViewModel.Text = state.ZipCode;
            // The flags are assigned after the text, so the saved IsChanged value is what remains
            // even if any of the text setters above changed it.
            ViewModel.IsPending = state.IsPending;
            ViewModel.IsChanged = state.IsChanged;
        }

        #endregion

        #region BasePage

        protected override void Initialize()
        {
            _address1ItemView = new RowTextInput
            {
                ViewModel = ViewModel.Address1ItemViewModel
            };
            // The Next key moves focus from address 1 to address 2 to city; the lambda reads
            // _address2ItemView only when the key is pressed, so it does not matter that the field
            // is assigned further down.
            _address1ItemView.InputEntry.ReturnType = ReturnType.Next;
            _address1ItemView.InputEntry.ReturnCommand = new Common.Infrastructure.ThreadSafeCommand(() =>
                _address2ItemView.Focus());

            _address2ItemView = new RowTextInput()
            {
                ViewModel = ViewModel.Address2ItemViewModel
            };
            _address2ItemView.InputEntry.ReturnType = ReturnType.Next;
            _address2ItemView.InputEntry.ReturnCommand = new Common.Infrastructure.ThreadSafeCommand(() =>
                _cityItemView.Focus());

            _cityItemView = new RowTextInput
            {
                ViewModel = ViewModel.CityItemViewModel,
            };
            _cityItemView.InputEntry.ReturnType = ReturnType.Next;
            // Return on the city row does not move to the zip row; it runs the view model's
            // ChangeStateCommand instead.
            _cityItemView.InputEntry.ReturnCommand = ViewModel.ChangeStateCommand;

            // The zip row gets no return type or command, so the Next chain ends at the city row.
            _zipCodeItemView = new RowTextInput
            {
                ViewModel = ViewModel.ZipCodeItemViewModel
            };

            _stateItemView = new RowExtendedOptionView
            {
                ViewModel = ViewModel.StateItemViewModel
            };

            _countryItemView = new RowExtendedOptionView
            {
                ViewModel = ViewModel.CountryItemViewModel
            };

            // Only the six input rows are registered in Subviews, and this happens before
            // base.Initialize runs; the status label and submit button are created afterwards and
            // are never added.
            Subviews.Add(_address1ItemView);
            Subviews.Add(_address2ItemView);
            Subviews.Add(_cityItemView);
            Subviews.Add(_zipCodeItemView);
            Subviews.Add(_stateItemView);
            Subviews.Add(_countryItemView);

            base.Initialize();

            // Starts hidden; AddBindings ties its IsVisible to IsPending.
            _statusLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Labels.Pending,
                IsVisible = false
            };

            // The custom disabled text color keeps the text white while the button is disabled;
            // the bound DisableOpacityConverter dims the button instead.
            _submitButton = new ExtendedButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Text = Labels.Submit,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The outer stack puts the form rows on top and the button at the bottom; the inner
            // stack's StartAndExpand takes the leftover height, which pushes the End-aligned
            // button down.
            Content = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    new StackLayout
                        {
                            // The state row is placed before the zip row here, although Subviews
                            // lists zip before state.
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            Spacing = 0,
                            Children = {
                                _statusLabel,
                                _address1ItemView,
                                _address2ItemView,
                                _cityItemView,
                                _stateItemView,
                                _zipCodeItemView,
                                _countryItemView
                        }
                    },
                    _submitButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            // The status bar style is applied first and the background color is set after it.
            _statusLabel.SetStyle(AppResources.Styles.ShiftDetails.StatusBar);
            _statusLabel.BackgroundColor = AppResources.Colors.AppColors.AdditionalGray;
            _submitButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            // Bindings are by property name; IsSubmitButtonEnabled drives both IsEnabled and,
            // through DisableOpacityConverter, Opacity.
            _statusLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsPending));
            _submitButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SubmitCommand));
            _submitButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSubmitButtonEnabled));
            _submitButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSubmitButtonEnabled), converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            // Removed in the reverse order of AddBindings, before the base class removes its own
            // bindings.
            _submitButton.RemoveBinding(OpacityProperty);
            _submitButton.RemoveBinding(IsEnabledProperty);
            _submitButton.RemoveBinding(Button.CommandProperty);
            _statusLabel.RemoveBinding(IsVisibleProperty);

            base.RemoveBindings();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscription happens before PopulateData, and each appearance is paired with the
            // Unsubscribe call in OnDisappearing.
            ViewModel.Subsribe();
            ViewModel.PopulateData();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ViewModel.Unsubscribe();
        }

        #endregion

        #region Heap

        /// <summary>
        /// Plain data holder passed between SaveState and RestoreState; it keeps copies of the
        /// values, not a reference to the view model.
        /// </summary>
        public class PageState
        {
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string ZipCode { get; set; }
            public bool IsPending { get; set; }
            public bool IsChanged { get; set; }
        }

        #endregion
    }
}
