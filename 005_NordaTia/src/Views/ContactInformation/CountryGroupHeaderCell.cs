/*
 * Draws the header row of a country group as one styled label bound to the group's Title, with a
 * fixed row height set in the constructor. The label is created in Initialize, wrapped in a
 * filling ContentView in BuildLayout, styled in ApplyStyles and bound in AddBindings.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static NordaTia.Resources.AppResources;
using NordaTia.ViewModels.ContactInformation;
using Xamarin.Forms;

namespace NordaTia.Views.ContactInformation
{
    /// <inheritdoc />
    /// <summary>
    ///     Country group header cell.
    /// </summary>
    public class CountryGroupHeaderCell : BaseCell<CountryGroupViewModel>
    {
        private ExtendedLabel _titleLabel;

        public CountryGroupHeaderCell()
        {
            // A fixed height, so every header gets the same row size whatever its title text is.
            Height = 50.DeviceValue();
        }

        /// <inheritdoc />
        protected override void Initialize()
        {
            base.Initialize();

            // The horizontal margin uses the shared padding constant, so the title lines up with
            // rows that pad by the same value, such as CountryItemCell.
            _titleLabel = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0)
            };
        }

        /// <inheritdoc />
        protected override void BuildLayout()
        {
            base.BuildLayout();

            View = new ContentView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = _titleLabel
            };
        }

        /// <inheritdoc />
        protected override void ApplyStyles()
        {
            base.ApplyStyles();

            _titleLabel.SetStyle(NordaTia.Resources.AppResources.Styles.Labels.ListItemTitle);
        }

        /// <inheritdoc />
        protected override void AddBindings()
        {
            base.AddBindings();

            _titleLabel.SetBinding(Label.TextProperty, nameof(CountryGroupViewModel.Title));
        }

        /// <inheritdoc />
        protected override void RemoveBindings()
        {
            // The title binding is cleared before the base call, the reverse of the order in
            // AddBindings.
            _titleLabel.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }
    }
}
