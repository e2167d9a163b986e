/*
 * Extends the menu label row with a rounded count bubble that shows the item's Count and is hidden
 * when Count is not above zero. The bubble is built in the Initialize override, which the base
 * constructor invokes. Bindings are added after the base label bindings and removed before them.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Master;
using Xamarin.Forms;

namespace Common.UI.Views.Master.OptionCells
{
    public class LabelWithBubbleCellContent : LabelCellContent
    {
        #region Private Fields

        /// <summary>
        /// C# runs field initializers before the base constructor, so this value is already set
        /// when the base constructor calls Initialize.
        /// </summary>
        private readonly int _bubbleRadius = DeviceExtensions.OnDevice(8, 10);
        private ExtendedLabel _bubbleLabel;
        private Frame _bubbleFrame;

        #endregion

        #region Base Overrides

        public override void AddBindings()
        {
            base.AddBindings();
            _bubbleLabel.SetBinding(Label.TextProperty, nameof(OptionWithBubbleCellViewModel.Count));
            // The converter takes a long, so Count is expected to be a long. A count of 0 or less
            // hides the whole bubble.
            _bubbleFrame.SetBinding(IsVisibleProperty, nameof(OptionWithBubbleCellViewModel.Count),
                converter: new GenericValueConverter<long, bool>(count => count > 0));
        }

        public override void RemoveBindings()
        {
            _bubbleFrame.RemoveBinding(IsVisibleProperty);
            _bubbleLabel.RemoveBinding(Label.TextProperty);
            base.RemoveBindings();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Replaces the base's zero spacing with a small gap between the label and the bubble.
            Spacing = 2;

            _bubbleLabel = new ExtendedLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            _bubbleLabel.SetStyle(AppResources.Styles.MasterBubbleLabelStyle);

            _bubbleFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = AppResources.Colors.AppMainColor,
                BorderColor = AppResources.Colors.AppMainColor,
                
                HasShadow = false,
                Padding = new Thickness(DeviceExtensions.OnDevice(5, 7), 0),
                Margin = 0,
                //Make frame radius half of the height.
                HeightRequest = _bubbleRadius * 2,
                CornerRadius = _bubbleRadius,
                Content = _bubbleLabel,
            };

            // The wrapper's top padding of 10 shifts the start-aligned bubble down from the top of
            // the row.
            Children.Add(new ContentView
            {
                Content = _bubbleFrame,
                Padding = new Thickness
                {
                    Top = 10
                }
            });
        }

        #endregion
    }
}
