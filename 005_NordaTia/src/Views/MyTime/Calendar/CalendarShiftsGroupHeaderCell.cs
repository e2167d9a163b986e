/*
 * Draws the non-selectable header that opens a group of shifts: a white frame with rounded top
 * corners holding one truncated label bound to the header view model's Text.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Enums;
using NordaTia.ViewModels.MyTime;
using Xamarin.Forms;
using AppResources = NordaTia.Resources.AppResources;

namespace NordaTia.Views.MyTime.Calendar
{
    public class CalendarShiftsGroupHeaderCell : BaseCell<ShiftsGroupHeaderViewModel>
    {
        #region Properties, Indexers

        private Label _label;

        #endregion


        #region Methods

        #region Protected

        protected override void Initialize()
        {
            base.Initialize();

            // Disabling the cell keeps the header from being tapped or selected like the rows
            // below it.
            IsEnabled = false;

            _label = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness { Top = AppResources.Constants.HeaderRadius / 2.0f },
                Style = AppResources.Styles.Labels.Black13Bold
            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            Height = 40.DeviceValue();

            View = new ExtendedFrame
            {
                HeightRequest = Height,
                BackgroundColor = Color.White,
                Padding = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
                CustomCorners = (ViewCorner.TopLeft | ViewCorner.TopRight, AppResources.Constants.HeaderRadius),
                Content = _label
            };
        }

        protected override void AddBindings()
        {
            base.AddBindings();

            _label.SetBinding(Label.TextProperty, nameof(ShiftsGroupHeaderViewModel.Text));
        }

        #endregion

        #endregion
    }
}
