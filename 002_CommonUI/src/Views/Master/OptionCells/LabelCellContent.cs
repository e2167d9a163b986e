/*
 * A horizontal row holding one menu label, which derived cells extend with more children. The
 * label's text is bound to the item's Text. Its style switches between the selected and normal
 * label styles through a bindable LabelStyle property driven by IsSelected. On Android, once the
 * label has been measured, it widens the label by a share of its width based on the system font
 * scaling factor. The constructor calls the virtual Initialize, so derived classes build their
 * extra children there.
 */
using Common.Helpers;
using Common.Infrastructure.Interfaces;
using Common.Resources;
using Common.UI.Converters;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Master;
using System.ComponentModel;
using Xamarin.Forms;
using static Common.Resources.AppResources;

namespace Common.UI.Views.Master.OptionCells
{
    public class LabelCellContent : StackLayout, IOptionCellContent
    {
        #region Private Fields

        private ExtendedLabel _label;

        #endregion

        #region Public Properties

        #region LabelStyle

        /// <summary>
        /// Changes are pushed to the label in OnPropertyChanged. The null default leaves the style
        /// from Initialize in place.
        /// </summary>
        public static readonly BindableProperty LabelStyleProperty = BindingHelper.Create<LabelCellContent, LabelStyle>(nameof(LabelStyle),
            defaultValue: null);

        public LabelStyle LabelStyle
        {
            get => (LabelStyle)GetValue(LabelStyleProperty);
            set => SetValue(LabelStyleProperty, value);
        }

        #endregion

        #endregion

        #region Base Overrides

        public LabelCellContent()
        {
            Initialize();
        }

        public virtual void AddBindings()
        {
            _label.SetBinding(Label.TextProperty, nameof(MasterOptionCellViewModel.Text));
            // Maps IsSelected true to MasterSelectedLabelStyle and false to MasterLabelStyle, and
            // the result flows into LabelStyle.
            this.SetBinding(LabelStyleProperty, nameof(MasterOptionCellViewModel.IsSelected), 
                converter: new GenericValueConverter<bool, LabelStyle>(isSelected => isSelected ? Styles.MasterSelectedLabelStyle : Styles.MasterLabelStyle));
        }

        public virtual void RemoveBindings()
        {
            this.RemoveBinding(LabelStyleProperty);
            _label.RemoveBinding(Label.TextProperty);
        }

        #endregion

        #region Virtual Methods

        protected virtual void Initialize()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 0;

            _label = new ExtendedLabel
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };
            // Default style applied at construction, before any binding sets LabelStyle.
            _label.SetStyle(Styles.MasterLabelStyle);

            _label.PropertyChanged += OnLabelPropertyChanged;

            Children.Add(_label);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == LabelStyleProperty.PropertyName)
            {
                // A null style is ignored, so the label keeps its last applied style.
                if (LabelStyle != null)
                {
                    _label.SetStyle(LabelStyle);
                }              
            }
        }

        private void OnLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                // New text needs its own width, so drop the width set for the previous text.
                _label.WidthRequest = -1;
            }
            else if ((e.PropertyName == HeightProperty.PropertyName || e.PropertyName == WidthProperty.PropertyName)
                && _label.WidthRequest < 0)
            {
                // Runs only while WidthRequest is unset, i.e. negative. Setting it here stops
                // further widening until the text changes again. Example: width 100 with scaling
                // factor 1.0 gives 105; with 1.3 it gives 106.5.
                if (Device.RuntimePlatform == nameof(Device.Android) && _label.Height > 0)
                {
                    IDeviceInfoService deviceInfoService = DependencyService.Resolve<IDeviceInfoService>();
                    float scalingFactor = deviceInfoService.FontScalingFactor;
                    _label.WidthRequest = _label.Width + (0.05 * scalingFactor) * _label.Width;
                }
            }
        }
        #endregion
    }
}
