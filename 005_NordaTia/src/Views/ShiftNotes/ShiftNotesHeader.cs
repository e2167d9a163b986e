/*
 * Draws the group header row of the shift notes list: a calendar icon beside a single-line
 * business date taken from the group view model. Initialize creates the two controls, BuildLayout
 * places them in a grey two-column grid, then ApplyStyles and SetBindings style and bind the
 * label. Each of those later steps assumes Initialize has already run.
 */
using static Common.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using NordaTia.ViewModels.ShiftNotes;
using Xamarin.Forms;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace NordaTia.Views.ShiftNotes
{
    public class ShiftNotesHeader : BaseCell<ShiftNotesGroupViewModel>
    {
        /// <summary>
        /// The icon width is the device-scaled value of 13 from DeviceValue.
        /// </summary>
        static readonly int CalendarWidth = DeviceValue(13);

        Image _calendarImage;
        ExtendedLabel _dateLabel;

        protected override void Initialize()
        {
            base.Initialize();

            // A height of -1 is the Cell default of no fixed height, so the row takes its size
            // from its content.
            Height = -1;

            _calendarImage = new Image
            {
                WidthRequest = CalendarWidth,
                VerticalOptions = LayoutOptions.Center,
                Source = ImageSource.FromFile("business_date")
            };

            _dateLabel = new ExtendedLabel()
            {

                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                MaxLines = 1

            };
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();

            // The icon column is Auto and the label column is Star. A long date therefore gets
            // only the width the icon leaves and is cut at the end by TailTruncation.
            View = new Grid
            {
                BackgroundColor = NordaTia.Resources.AppResources.Colors.Background.LightGray,
                ColumnSpacing = DeviceValue(4),
                Padding = new Thickness(Constants.HorizontalPadding, 0, Constants.HorizontalPadding, 0)
                {
                    Top = DeviceValue(10)
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = GridLength.Auto },
                    new ColumnDefinition{Width = GridLength.Star }
                },
                Children =
                {
                   { _calendarImage, 0, 0},
                   { _dateLabel, 1 ,0}
                },

            };
        }

        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _dateLabel.SetStyle(NordaTia.Resources.AppResources.Styles.ShiftNotesBusinessDateStyle);
        }

        protected override void SetBindings()
        {
            base.SetBindings();

            // The label text follows BusinessDateString on whatever group view model becomes the
            // binding context.
            _dateLabel.SetBinding(Label.TextProperty, nameof(ViewModel.BusinessDateString));
        }
    }
}
