/*
 * Shows a tappable link row: a styled label over a separator, with a tap recognizer bound to the
 * view model's Command. The row's enabled state is bound to the view model, and each change
 * recolors the label so a disabled link looks gray.
 */
using NordaTia.CustomControls;
using NordaTia.ViewModels.MyProfile;
using Xamarin.Forms;
using static NordaTia.Resources.AppResources;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using static Common.Resources.AppResources.Constants;

namespace NordaTia.Views.MyProfile
{
    public class RowLinkView : BaseRowView<RowLinkViewModel>
    {
        private readonly ExtendedLabel _label;
        private readonly TapGestureRecognizer _gestureRecognizer;
        
        /// <summary>
        /// The label and recognizer are built in the constructor, so they exist before any later
        /// setup step uses them.
        /// </summary>
        public RowLinkView()
        {
            _label = new ExtendedLabel()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = HorizontalPadding,
                AutomationId = $"{nameof(RowLinkView)}__label"
            };

            _gestureRecognizer = new TapGestureRecognizer();
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.White,
                GestureRecognizers = { _gestureRecognizer },
                Children =
                {
                    _label,
                    new SeparatorView()
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(Styles.MyProfile.LinkLabel);

            // The explicit color is set after the style so it overrides any text color the style
            // sets: enabled gives MainOrange, and disabled gives AdditionalGray.
            _label.TextColor = IsEnabled ? Colors.AppColors.MainOrange : Colors.AppColors.AdditionalGray;
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _label.SetBinding(Label.TextProperty, nameof(ViewModel.Text));
            _gestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.Command));
            this.SetBinding(IsEnabledProperty, nameof(ViewModel.IsEnabled));

        }

        public override void RemoveBindings()
        {
            RemoveBinding(IsEnabledProperty);
            _gestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
            _label.RemoveBinding(Label.TextProperty);

            base.RemoveBindings();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Reacts only to IsEnabled changes, which the binding to ViewModel.IsEnabled raises,
            // and keeps the label in step; for example, a false value disables the label and turns
            // it gray.
            if (propertyName == IsEnabledProperty.PropertyName)
            {
                _label.IsEnabled = base.IsEnabled;
                _label.TextColor = base.IsEnabled ? Colors.AppColors.MainOrange : Colors.AppColors.AdditionalGray;
            }
        }
    }
}
