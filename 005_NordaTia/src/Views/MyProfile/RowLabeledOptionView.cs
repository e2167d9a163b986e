/*
 * Turns the option row into two lines: a small title bound to LabelText on top, and the base text
 * and arrow moved to the row beneath.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources;
using static Common.Resources.AppResources.Constants;
namespace NordaTia.Views.MyProfile
{
    public class RowLabeledOptionView : RowOptionView
    {
        private ExtendedLabel _titleLabel;

        public override void Initialize()
        {
            base.Initialize();

            // Replaces the base row definitions with two auto-height rows, so each row is as tall
            // as its content.
            ContentGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = GridLength.Auto }
            };

            _titleLabel = new ExtendedLabel
            {
                Margin = new Thickness
                {
                    Left = HorizontalPadding,
                    Bottom = DeviceExtensions.OnPlatform(4, DeviceExtensions.OnDevice(2), 0)
                },
                VerticalTextAlignment = TextAlignment.Start,
                AutomationId = $"{this.GetType().Name}__titleLabel"
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _titleLabel.SetStyle(Styles.MyProfile.SmallNameLabel);
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            ContentGrid.Children.Add(_titleLabel,0,0);
            // Text and arrow take the last two columns of row 1, counted from the current column
            // count; with three columns the text goes to column 1 and the arrow to column 2.
            ContentGrid.Children.Add(TextLabel, ContentGrid.ColumnDefinitions.Count - 2, 1);
            ContentGrid.Children.Add(ArrowImage, ContentGrid.ColumnDefinitions.Count - 1, 1);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _titleLabel.SetBinding(Label.TextProperty, nameof(ViewModel.LabelText));
        }

        public override void RemoveBindings()
        {
            _titleLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}
