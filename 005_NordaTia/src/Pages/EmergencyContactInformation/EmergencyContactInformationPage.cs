/*
 * Edits an emergency contact's name, relationship and phone in three stacked text rows, with a
 * save button pinned below them. Each row is backed by a text model on the view model, and
 * pressing return on one row moves focus to the next. The save button's command, enabled state and
 * opacity come from the view model's SaveCommand and IsChanged. SaveState keeps both the stored
 * model and the current unsaved text, so RestoreState can bring back edits in progress.
 * OnAppearing asks the view model to populate data each time the page shows.
 */
using Common.Infrastructure;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Resources.Multilingual;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Validators;
using NordaTia.Models.Profile;
using NordaTia.ViewModels.EmergencyContactInformation;
using NordaTia.Views.MyProfile;
using NordaTia.Resources;
using static NordaTia.Resources.AppResources;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Pages.EmergencyContactInformation
{
    [PageRestoringHub(typeof(CommonPageRestoringHub))]
    public class EmergencyContactInformationPage : BaseNavigationPage<EmergencyContactInformationViewModel>, IRestorablePage<EmergencyContactInformationPage.PageState>
    {
        /// <summary>
        /// SavedModel holds the view model's Model reference. EditedModel is created eagerly
        /// because SaveState fills it through a nested object initializer, which sets properties on
        /// an existing instance without creating one.
        /// </summary>
        public class PageState
        {
            public EmergencyContactInformationModel SavedModel { get; set; }
            public EmergencyContactInformationModel EditedModel { get; set; } = new EmergencyContactInformationModel();
        }
        
        private RowTextInput _nameInput;
        private RowTextInput _relationshipInput;
        private RowTextInput _phoneInput;
        private ExtendedButton _saveButton;

        public PageState SaveState()
        {
            var viewModel = ViewModel;
            // EditedModel = { ... } has no new, so it writes into the instance created by
            // PageState's property initializer; without that initializer this would throw a
            // NullReferenceException.
            PageState result = new PageState
            {
                SavedModel = viewModel.Model,
                EditedModel =
                    {
                        ContactName = viewModel.NameModel.Text,
                        Relationship = viewModel.RelationshipModel.Text,
                        Phone = viewModel.PhoneModel.Text
                    }
            };
            return result;
        }

        public void RestoreState(PageState state)
        {
            var viewModel = ViewModel;
            // Model is assigned first and the texts after it, so the snapshot's edited text is the
            // last value written to each text model.
            viewModel.Model = state.SavedModel;
            viewModel.NameModel.Text = state.EditedModel.ContactName;
            viewModel.RelationshipModel.Text = state.EditedModel.Relationship;
            viewModel.PhoneModel.Text = state.EditedModel.Phone;
        }
        
        protected override void Initialize()
        {
            // The three inputs are created and added to Subviews before base.Initialize runs; the
            // save button is created afterwards and isn't in that list.
            _nameInput = new RowTextInput
            {
                ViewModel = ViewModel.NameModel
            };
            _nameInput.InputEntry.ReturnType = ReturnType.Next;
            _relationshipInput = new RowTextInput
            {
                ViewModel = ViewModel.RelationshipModel
            };
            _relationshipInput.InputEntry.ReturnType = ReturnType.Next;
            // The phone entry uses the telephone keyboard and Done, ending the Next chain started
            // by the other two rows.
            _phoneInput = new RowTextInput
            {
                ViewModel = ViewModel.PhoneModel,
                InputEntry =
                {
                    Validator = new NumericValidator(int.MaxValue),
                    Keyboard = Keyboard.Telephone,
                    ReturnType = ReturnType.Done
                }
            };
            Subviews.AddRange(new[] { _nameInput, _relationshipInput, _phoneInput });
            // Focus chain: return on the name row focuses the relationship row, and return there
            // focuses the phone row; the phone row gets no return command.
            _nameInput.InputEntry.ReturnCommand = new ThreadSafeCommand(_relationshipInput.Focus);
            _relationshipInput.InputEntry.ReturnCommand = new ThreadSafeCommand(_phoneInput.Focus);
            base.Initialize();

            // The custom disabled text color keeps the text white while IsChanged is false and the
            // button is disabled.
            _saveButton = new ExtendedButton
            {
                VerticalOptions = LayoutOptions.End,
                Text = CommonLabels.Save,
                ContentInsets = AppResources.SafeAreaResources.ButtonMainContentInsets,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            NavigationBar?.AddItems(null, null, new BoxView { BackgroundColor = Color.Transparent });
            // On phones the title may wrap to two lines. On other idioms the title is left as is,
            // and the navigation bar gets three fractions that total 1.0, with 0.6 for the middle
            // one.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                TitleLabel.MaxRowsCount = 2;
                TitleLabel.LineBreakMode = LineBreakMode.WordWrap;
            }
            else
            {
                NavigationBar?.InvalidateProportions(0.2, 0.6, 0.2);
            }

            Content = new StackLayout
            {
                BackgroundColor = AppResources.Colors.Background.LightGray,
                Children =
                {
                    new StackLayout
                    {
                        // FillAndExpand lets the input stack take the spare height, which pushes
                        // the save button, set to End, to the bottom of the page.
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Spacing = 0,
                        Children =
                        {
                            _nameInput,
                            _relationshipInput,
                            _phoneInput
                        }
                    },
                    _saveButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();
            _saveButton.SetStyle(AppResources.Styles.Buttons.ButtonMain);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first.
            ViewModel.PopulateData();
        }

        protected override void AddBindings()
        {
            base.AddBindings();
            _saveButton.SetBinding(Button.CommandProperty, nameof(EmergencyContactInformationViewModel.SaveCommand));
            // Enabled state and opacity both follow IsChanged, the opacity through
            // DisableOpacityConverter, so the button's look tracks whether there are unsaved
            // changes.
            _saveButton.SetBinding(VisualElement.IsEnabledProperty, nameof(EmergencyContactInformationViewModel.IsChanged));
            _saveButton.SetBinding(VisualElement.OpacityProperty, nameof(EmergencyContactInformationViewModel.IsChanged),
                converter: new DisableOpacityConverter());
        }

        protected override void RemoveBindings()
        {
            base.RemoveBindings();
            _saveButton.RemoveBinding(Button.CommandProperty);
            _saveButton.RemoveBinding(VisualElement.IsEnabledProperty);
            _saveButton.RemoveBinding(VisualElement.OpacityProperty);
        }
        
        public EmergencyContactInformationPage() : base (true, false, false)
        {

        }
    }
}
