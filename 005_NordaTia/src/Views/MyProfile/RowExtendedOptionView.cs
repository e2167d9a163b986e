/*
 * Extends the option row with a fixed-width name column in front of the base content and shows the
 * view model's LabelText there.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources;
using static Common.Resources.AppResources.Constants;
namespace NordaTia.Views.MyProfile
{
    public class RowExtendedOptionView : RowOptionView
    {
        private readonly int ImageSize = DeviceExtensions.OnDevice(9, 12);

        private ExtendedLabel _nameLabel;

        private double _nameLength;

        /// <summary>
        /// A null nameLength falls back to one of two widths chosen by OnDevice; a caller that
        /// passes 100 gets a first column 100 units wide.
        /// </summary>
        public RowExtendedOptionView(double? nameLength = null)
        {
            _nameLength = nameLength ?? DeviceExtensions.OnDevice(80, 120);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Inserting at index 0 moves every column the base defined one index to the right and
            // leaves column 0 for the name label. This has to happen in Initialize, before
            // BuildLayout adds the label to that column.
            ContentGrid.ColumnDefinitions.Insert(0, new ColumnDefinition{Width = new GridLength (_nameLength,GridUnitType.Absolute)});

            _nameLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness
                {
                    Left = HorizontalPadding,
                },
                AutomationId = $"{this.GetType().Name}__nameLabel"
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            ContentGrid.Children.Add(_nameLabel, 0, 0);
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _nameLabel.SetStyle(Styles.MyProfile.ValueEntry);
            // The base text label takes the name style here, while the new name label takes the
            // value style.
            TextLabel.SetStyle(Styles.MyProfile.NameLabel);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _nameLabel.SetBinding(Label.TextProperty, nameof(ViewModel.LabelText));
        }

        public override void RemoveBindings()
        {
            _nameLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}
