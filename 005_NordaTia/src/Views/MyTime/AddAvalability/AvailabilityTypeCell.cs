/*
 * Renders one selectable availability type as a white row. The left two thirds hold the type's
 * round colour marker and name. The right third holds a tick that appears only while the bound
 * item is selected. Initialize creates the child views, BuildLayout places them in a grid, and
 * AddBindings connects them to AvailabilityViewModel, so the latter two rely on Initialize having
 * run first. Tapping anywhere on the row runs the item's SelectCommand with its AvailabilityType.
 */
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Views;
using NordaTia.Infrastructure.Extensions;
using NordaTia.Models.Enums;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.MyTime.AddAvalability;
using Xamarin.Forms;

namespace NordaTia.Views.MyTime.AddAvalability
{
    public class AvailabilityTypeCell : BaseView<AvailabilityViewModel>
    {
        AvailabilityTypeView _avalabilityTypeView;

        Image _selectionImage;
        TapGestureRecognizer _tapRecognizer { get; set; }

        public override void Initialize()
        {
            // The recognizer is created here, not in BuildLayout, because AddBindings binds its
            // command and parameter while BuildLayout attaches this same instance to the grid.
            _tapRecognizer = new TapGestureRecognizer();
            _avalabilityTypeView = new AvailabilityTypeView
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand               
            };
            // The type view is added to Subviews before base.Initialize runs. The tick image is
            // created after that call and is never added to Subviews.
            Subviews.Add(_avalabilityTypeView);

            base.Initialize();

            _selectionImage = new Image
            {
                Source = ImageSource.FromFile("tick"),
                HeightRequest = 10.OnDevice(),
                WidthRequest = 13.OnDevice(),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness
                {
                    Right = 15.OnDevice()
                }
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            // Two star columns split the row width 2:1, so a 300-unit row gives 200 units to the
            // type view and 100 to the tick. The stack layout, added without coordinates, lands in
            // column 0, row 0, and the tick goes to column 1, row 0.
            Content = new Grid
            {
                HeightRequest = NordaTia.Resources.AppResources.Constants.RowHeight,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(2,GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star)}
                },
                Children =
                {
                    new StackLayout
                    {
                        Children =
                        {
                            _avalabilityTypeView
                        },
                        Padding = 0
                    },                  
                    { _selectionImage , 1,0}
                },
                GestureRecognizers = { _tapRecognizer },
                BackgroundColor = Color.White
            };            
        }

        public override void AddBindings()
        {
            base.AddBindings();
            _avalabilityTypeView.SetBinding(AvailabilityTypeView.NameProperty, nameof(AvailabilityViewModel.AvailabilityName));
            _avalabilityTypeView.SetBinding(AvailabilityTypeView.RoundColorProperty, nameof(AvailabilityViewModel.Color));
            _avalabilityTypeView.SetBinding(AvailabilityTypeView.RoundBorderColorProperty, nameof(AvailabilityViewModel.BorderColor));
            _avalabilityTypeView.SetBinding(AvailabilityTypeView.StyleProperty, nameof(AvailabilityViewModel.AvailabilytyNameStyle));
            // The parameter is the item's own AvailabilityType, so SelectCommand is told which
            // type was tapped without the cell knowing anything about selection logic.
            _tapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(AvailabilityViewModel.AvailabilityType));
            _tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AvailabilityViewModel.SelectCommand));
            _selectionImage.SetBinding(IsVisibleProperty, nameof(AvailabilityViewModel.Selected));
        }
    }
}
