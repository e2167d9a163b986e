/*
 * Shows the availability types as a list of cells divided by horizontal separators, with a Done
 * button underneath bound to the view model's done command. The list's items come from the view
 * model's Avalabilitys collection through a binding. A selection can come from the constructor or
 * from restored state, and in both cases it goes through SetSelectedAvailability. Saving state
 * stores only the selected type, and a null selection is stored as Available.
 */
using NordaTia.CustomControls;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.AddAvailability;
using NordaTia.Views.MyTime.AddAvalability;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using Xamarin.Forms;
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using NordaTia.Models.Enums;
using Xamarin.Forms.Internals;
using NordaTia.Pages.Availability;

namespace NordaTia.Pages.MyTime
{
    public class AvailabilityTypesPage : BaseAvailabilityPage<AvailabilityTypesViewModel, AvailabilityTypesPage.State>
    {
        public class State : AvailabilityPageState
        {
            public AvailabilityType SelectedAvailability { get; set; }
        }

        TemplatedStackLayout _availabilityStack;
        ExtendedButton _doneButton;



        public AvailabilityTypesPage()
        {
        }

        public AvailabilityTypesPage(AvailabilityType initialAvailability)
        {
            // Sets the starting selection before the page is shown; the parameterless constructor
            // leaves the view model's default selection in place.
            ViewModel.SetSelectedAvailability(initialAvailability);
        }

        protected override void Initialize()
        {
            // Unlike the time editor page, the base setup runs before this page builds its own
            // controls.
            base.Initialize();

            // Every item gets a new AvailabilityTypeCell whatever its data, and the separator
            // factory builds a new separator for each gap.
            _availabilityStack = new TemplatedStackLayout(data => new AvailabilityTypeCell(), () => new SeparatorView(SeparatorView.Orientation.Horizontal)
            {
                Color = NordaTia.Resources.AppResources.Colors.Background.SeparatorColor
            })
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                WithLastSeparator = true,
                Margin = new Thickness
                {
                    Left = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice(16),
                    Right = Common.Infrastructure.Extensions.DeviceExtensions.OnDevice(16)
                }
            };

            _doneButton = new ExtendedButton
            {
                Text = CommonLabels.Done,
                DisableTextColor = Color.White,
                UseCustomDisableTextColor = true,
                ContentInsets = SafeAreaResources.ButtonMainContentInsets,
                IsEnabled = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };

            Content = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.White,
                Children =
                {
                    _availabilityStack,
                    _doneButton
                }
            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _doneButton.SetStyle(Styles.Buttons.ButtonMain);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            _availabilityStack.SetBinding(TemplatedStackLayout.ItemsSourceProperty, nameof(ViewModel.Avalabilitys));
            _doneButton.SetBinding(Button.CommandProperty, nameof(ViewModel.DoneCommand));
        }

        protected override void RestoreStateImpl(State state)
        {
            ViewModel.SetSelectedAvailability(state.SelectedAvailability);
        }

        protected override State SaveStateImpl() => new State
        {
            SelectedAvailability = AvailabilityTypesViewModel.SelectedAvailability ?? AvailabilityType.Available
        };
    }
}
