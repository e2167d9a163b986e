/*
 * Builds a footer strip for the login screen with three labels and a tappable image. The first
 * label shows signature text from the view model, the second shows the all-rights text, the third
 * shows the app version and build, and the image runs the view model's host-name command when
 * tapped. Initialize creates the controls, BuildLayout arranges them differently per device,
 * ApplyStyles gives the labels one footer style, and AddBindings/RemoveBindings attach and detach
 * view-model properties. The other overrides use fields that Initialize assigns, so Initialize
 * must run before them. Binding paths are LoginViewModel member names, so they resolve only when
 * the binding context exposes those members.
 */
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;

namespace Common.UI.Views.Login
{
    public class LoginFooter : BaseView
    {
	    private ExtendedLabel _infoLabel;
	    private ExtendedLabel _allRightsLabel;
        private ExtendedLabel _versionLabel;

        /// <summary>
        /// OnDevice takes one value per device kind. Both values here are 10, so the vertical
        /// padding is the same on every device.
        /// </summary>
        private readonly int _verticalPadding = DeviceExtensions.OnDevice(10, 10);
        private readonly int _height = DeviceExtensions.OnDevice(70, 70);

        //Hostname
        private Xamarin.Forms.TapGestureRecognizer _hostNameTap;
        private Xamarin.Forms.Image _hostNameImage;
        /// <summary>
        /// The image is square, so this value sets both its width and its height: 30 on the first
        /// device kind and 35 on the second.
        /// </summary>
        private readonly int _hostNameImageLength = DeviceExtensions.OnDevice(30, 35);

        public override void Initialize()
        {
            base.Initialize();
	        // The label's text comes only from the SignatureText binding added in AddBindings, so
	        // it has no initial Text.
	        _infoLabel = new ExtendedLabel
            {
				HorizontalOptions = DeviceExtensions.OnDevice(Xamarin.Forms.LayoutOptions.StartAndExpand, Xamarin.Forms.LayoutOptions.Start),
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
            };

            _allRightsLabel = new ExtendedLabel
            {
                HorizontalOptions = DeviceExtensions.OnDevice(Xamarin.Forms.LayoutOptions.Start, Xamarin.Forms.LayoutOptions.StartAndExpand),
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                Text = CommonLabels.AllRightsReservedText
            };            
            _versionLabel = new ExtendedLabel
            {
                HorizontalOptions = Xamarin.Forms.LayoutOptions.EndAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                Text = $"{CommonLabels.Version} {Helpers.VersionInfo.CurrentVersion} ({Helpers.VersionInfo.BuildNumber})",
            };

            // The recognizer is kept in a field because AddBindings and RemoveBindings attach and
            // detach its Command binding.
            _hostNameTap = new Xamarin.Forms.TapGestureRecognizer();
            _hostNameImage = new Xamarin.Forms.Image
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.End,
                WidthRequest = _hostNameImageLength,
                HeightRequest = _hostNameImageLength,
                GestureRecognizers = { _hostNameTap, }
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

            var contentStackLayout = new Xamarin.Forms.StackLayout
            {
                Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.End,
                Padding = new Xamarin.Forms.Thickness(AppResources.Constants.LoginFormHorizontalPadding, _verticalPadding),
                Spacing = 1
            };

            // The first action nests the info label above a row that holds the all-rights label
            // and the padded version label. The second action puts all three directly into the
            // outer horizontal row.
            DeviceExtensions.OnDevice(() =>
            {
                contentStackLayout.Children.Add(new Xamarin.Forms.StackLayout
                {
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    Padding = 0,
                    Spacing = 0,
                    Children =
                    {
                        _infoLabel,
                        new Xamarin.Forms.StackLayout
                        {
                            Orientation =Xamarin.Forms.StackOrientation.Horizontal,
                            Padding = 0,
                            Spacing = 0,
                            Children =
                            {
                                _allRightsLabel,
                                new Xamarin.Forms.ContentView()
                                {
                                    HorizontalOptions = Xamarin.Forms.LayoutOptions.EndAndExpand,
                                    Padding =new Xamarin.Forms.Thickness(0, 0, 5, 0),
                                    Content = _versionLabel
                                }
                            }
                        }
                    }
                });
            }, () =>
            {
                contentStackLayout.Children.Add(_infoLabel);
                contentStackLayout.Children.Add(_allRightsLabel);

                contentStackLayout.Children.Add(new Xamarin.Forms.ContentView
                {
                    Padding = new Xamarin.Forms.Thickness(0, 0, 10, 0),
                    Content = _versionLabel
                });

            });

            // The image is added after whichever branch ran, so it always comes last in the
            // horizontal row.
            contentStackLayout.Children.Add(_hostNameImage);

            Content = contentStackLayout;
            // The footer's height is requested as a fixed 70 on either device kind.
            HeightRequest = _height;
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
	        _infoLabel.SetStyle(AppResources.Styles.FooterLabel);
            _allRightsLabel.SetStyle(AppResources.Styles.FooterLabel);
            _versionLabel.SetStyle(AppResources.Styles.FooterLabel);
        }

        public override void AddBindings()
        {
            base.AddBindings();
			_infoLabel.SetBinding(Xamarin.Forms.Label.TextProperty, nameof(ViewModels.Login.LoginViewModel.SignatureText));

            _hostNameTap.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, nameof(ViewModels.Login.LoginViewModel.OpenHostNamePageCommand));
            _hostNameImage.SetBinding(Xamarin.Forms.Image.SourceProperty, nameof(ViewModels.Login.LoginViewModel.InfoLabelIcon));
        }

        public override void RemoveBindings()
        {
	        // Bindings are removed in the reverse order of AddBindings, and this happens before
	        // base.RemoveBindings runs.
	        _hostNameImage.RemoveBinding(Xamarin.Forms.Image.SourceProperty);
	        _hostNameTap.RemoveBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty);
			_infoLabel.RemoveBinding(Xamarin.Forms.Label.TextProperty);

			base.RemoveBindings();
        }
    }
}
