/*
 * Builds a login card with username and password entries, a remember-me switch, a login button and
 * a tappable info icon that opens a hint bubble, all laid out in a RelativeLayout. Initialize
 * creates the controls, BuildLayout nests them and places the hint parts relative to the frame and
 * icon, and ApplyStyles styles them; the constructor runs these three only when isTemp is true,
 * and the control fields stay null until they run. AddBindings ties entries, switch, button and
 * hint visibility to LoginFormViewModel and wires the Completed handlers, which move focus and
 * start login; RemoveBindings undoes that. On phones, orientation changes overwrite sizes and
 * paddings set at build time.
 */
using System;

using Xamarin.Forms;

using Common.UI.Converters;
using Common.Enums;
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.Login;

using static Common.Resources.AppResources.Constants;
using static Common.Infrastructure.Extensions.DeviceExtensions;
using static Xamarin.Forms.Constraint;

namespace Common.UI.Views.Login
{
	/// <summary>
	/// Represents the app login form.
	/// </summary>
	public class LoginForm : ModeledBaseView<LoginFormViewModel>
	{
		#region Private Fields

		private readonly int _buttonAndFrameCornerRadius = OnPlatform(10, 5, 10);

		private readonly int _hintIconSize = OnDevice(22, 26);
		private readonly int _loginFormHorizontalPadding = 26;
		private readonly int _loginFormVerticalPadding = OnDevice(27, 32);
		private readonly double _entryBorderWidth = OnPlatform(0, 1, 0);
		/// <summary>
		/// Thickness is a struct, so each entry receives a copy when Padding is assigned in
		/// Initialize; the iOS change to Left in the constructor must happen before that copy, or
		/// it has no effect.
		/// </summary>
		private readonly Thickness _entryPadding = new Thickness(LoginFormHorizontalPadding, 0);

		private StackLayout _usernameStackLayout;
		private StackLayout _rememberMeStackLayout;
		private ExtendedLabel _loginLabel;
		private ExtendedLabel _usernameErrorLabel;
		private ExtendedLabel _rememberMeLabel;
		private ExtendedEntry _usernameEntry;
		private ExtendedEntry _passwordEntry;
		private ExtendedSwitch _rememberMeSwitch;
		private ExtendedButton _loginButton;
		private ExtendedFrame _loginFrame;

		private RelativeLayout _contentLayout;
		private Image _hintImage;
		private Image _triangleImage;
		/// <summary>
		/// Transparent box sized to the login frame and shown only while the hint is visible, so
		/// any tap on the card while the hint is open reaches its recognizer and runs
		/// ShowHintCommand.
		/// </summary>
		private BoxView _popupLayout;
		private ExtendedLabel _hintLabel;
		private ExtendedFrame _hintFrame;
		private TapGestureRecognizer _hintRecognizer;
		private TapGestureRecognizer _popupRecognizer;

		#endregion

		#region Constructors

		public LoginForm() : this(false) { }

		/// <summary>
		/// Instantiate a <see cref="LoginForm"/> to show the app login UI.
		/// </summary>
		public LoginForm(bool isTemp)
		{
			if (Device.RuntimePlatform == Device.iOS)
				_entryPadding.Left = OnDevice(4, 6);

			// With false, which the parameterless constructor passes, none of the build steps run
			// here, and every control field is null until they run.
			if (isTemp)
			{
				Initialize();
				BuildLayout();
				ApplyStyles();
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Both entries are bound TwoWay, so clearing Text here also empties Username and Password
		/// on the view model; the username survives only when RememberMe is on.
		/// </summary>
		public void ResetCredentials()
		{
			if (!ViewModel.RememberMe)
				_usernameEntry.Text = string.Empty;

			_passwordEntry.Text = string.Empty;
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Initialize all UI components.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			_loginLabel = new ExtendedLabel
			{
				Text = CommonLabels.Login,
			};

			_usernameErrorLabel = new ExtendedLabel
			{
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.End,
			};

			_usernameEntry = new ExtendedEntry
			{
				BorderWidth = _entryBorderWidth,
				Placeholder = CommonLabels.Username,
				UseCustomPadding = true,
				Padding = _entryPadding,
				Keyboard = Keyboard.Email,
			};

			_passwordEntry = new ExtendedEntry
			{
				BorderWidth = _entryBorderWidth,
				Placeholder = CommonLabels.PasswordPlaceholder,
				IsPassword = true,
				UseCustomPadding = true,
				Padding = _entryPadding,
			};

			_rememberMeLabel = new ExtendedLabel
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = CommonLabels.RememberUsernameText,
			};

			_rememberMeSwitch = new ExtendedSwitch
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Scale = OnDevice(OnPlatform(.875, 1, 1), 1)
			};

			_loginButton = new ExtendedButton
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				CornerRadius = _buttonAndFrameCornerRadius,
				Text = CommonLabels.Login,
				DisableTextColor = Color.White,
				UseCustomDisableTextColor = true,
			};

			_loginFrame = new ExtendedFrame
			{
				Padding = OnDevice(LoginFormHorizontalPadding, new Thickness(_loginFormHorizontalPadding, _loginFormVerticalPadding)),
				HasShadow = false,
				CornerRadius = _buttonAndFrameCornerRadius
			};

			_hintRecognizer = new TapGestureRecognizer();
			_hintImage = new Image
			{
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromFile("info"),
				IsVisible = false,
				GestureRecognizers = { _hintRecognizer },
			};

			_triangleImage = new Image
			{
				Aspect = Aspect.AspectFit,
				Source = ImageSource.FromFile("triangle"),
				IsVisible = false,
			};

			// InputTransparent on the label and its frame lets taps on the bubble fall through to
			// the popup box underneath it.
			_hintLabel = new ExtendedLabel
			{
				InputTransparent = true,
				HorizontalTextAlignment = TextAlignment.Center,
				MaxRowsCount = 2,
			};

			_hintFrame = new ExtendedFrame
			{
				Padding = OnDevice(5, 8),
				CornerRadius = OnDevice(12, 16),
				InputTransparent = true,
				BackgroundColor = Colors.LoginHintBackground,
				Content = _hintLabel,
				IsVisible = false,
			};

			_popupRecognizer = new TapGestureRecognizer();
			_popupLayout = new BoxView
			{
				Color = Color.Transparent,
				IsVisible = false,
				GestureRecognizers =
				{
					_popupRecognizer,
				},
			};

			// Children added to this layout later are drawn above earlier ones, which BuildLayout
			// relies on to stack the popup box and hint bubble over the frame.
			_contentLayout = new RelativeLayout();
		}

		/// <summary>
		/// Constructs the <see cref="LoginForm"/> UI.
		/// </summary>
		public override void BuildLayout()
		{
			base.BuildLayout();

			// need to keep the current spacing because of the bug on iOS
			var rememberMePadding = OnDevice(OnPlatform(-3, 0, 0), 0);

			var frameContent = new StackLayout
			{
				Padding = 0,
				Spacing = 0,
				Children =
				{
					_loginLabel,
					(_usernameStackLayout = new StackLayout
					{
						Padding = new Thickness(0, OnDevice(13, 22) - Styles.UsernameErrorLabel.HeightRequest, 0, OnDevice(8, 10)),
						Spacing = 1,
						Children =
						{
							_usernameErrorLabel,
							_usernameEntry,
						},
					}),
					_passwordEntry,
					(_rememberMeStackLayout = new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.EndAndExpand,
						Padding = new Thickness(rememberMePadding, OnDevice(10, 12) + rememberMePadding),
						Spacing = 10,
						Children =
						{
							_rememberMeLabel,
							_rememberMeSwitch,
						},
					}),
					_loginButton,
				},
			};

			_loginFrame.Content = frameContent;
			_contentLayout.Children.Add(_loginFrame, null, null, Constant(LoginFormWidth), null);
			// Right-aligns the icon inside the frame's padding: its X is the form width minus the
			// horizontal padding minus the icon size, and its Y is the top vertical padding.
			_contentLayout.Children.Add(_hintImage,
										Constant(LoginFormWidth - OnDevice(LoginFormHorizontalPadding, _loginFormHorizontalPadding) - _hintIconSize),
										Constant(_loginFormVerticalPadding),
										Constant(_hintIconSize),
										Constant(_hintIconSize));
			// Added after the icon so it covers the icon while the hint is open; a tap on the icon
			// then lands on this box instead.
			_contentLayout.Children.Add(_popupLayout,
										null,
										null,
										RelativeToView(_loginFrame, (parent, sibling) => sibling.Width),
										RelativeToView(_loginFrame, (parent, sibling) => sibling.Height));
			// Centers the 16-wide triangle under the icon: with the icon at X 200 and width 22, X
			// is 200 + 11 - 8 = 203, so the triangle spans 203 to 219 around 211.
			_contentLayout.Children.Add(_triangleImage,
										RelativeToView(_hintImage, (parent, sibling) => sibling.X + (sibling.Width / 2) - 8),
										RelativeToView(_hintImage, (parent, sibling) => sibling.Bounds.Bottom),
										Constant(16),
										Constant(4));
			// The bubble starts 1 unit above the triangle's bottom so the two overlap with no gap,
			// and spans 8% to 97% of the form width.
			_contentLayout.Children.Add(_hintFrame,
										Constant(LoginFormWidth * 0.08),
										RelativeToView(_triangleImage, (parent, sibling) => sibling.Bounds.Bottom - 1),
										Constant(LoginFormWidth * 0.89),
										null);

			Content = _contentLayout;
			WidthRequest = LoginFormWidth;
		}

		/// <summary>
		/// Applies style to all components.
		/// </summary>
		public override void ApplyStyles()
		{
			base.ApplyStyles();

			_loginLabel.SetStyle(Styles.LoginHeaderLabel);
			_usernameErrorLabel.SetStyle(Styles.UsernameErrorLabel);
			_usernameEntry.SetStyle(Styles.UsernameLabel);
			_passwordEntry.SetStyle(Styles.UsernameLabel);

			_rememberMeLabel.SetStyle(Styles.RememberLabel);
			_rememberMeSwitch.OnTintColor = Colors.AppMainColor;
			_loginButton.SetStyle(Styles.LoginButton);

			_loginFrame.BackgroundColor = Colors.LoginFormBackground;

			_hintLabel.SetStyle(Styles.HintLabel);
		}

		/// <summary>
		/// Binds all components.
		/// </summary>
		public override void AddBindings()
		{
			base.AddBindings();

			_usernameErrorLabel.SetBinding(Label.TextProperty, nameof(ViewModel.UsernameError));
			_usernameEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.Username), BindingMode.TwoWay);
			_passwordEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.Password), BindingMode.TwoWay);
			_rememberMeSwitch.SetBinding(Switch.IsToggledProperty, nameof(ViewModel.RememberMe), BindingMode.TwoWay);

			_loginButton.SetBinding(Button.CommandProperty, nameof(ViewModel.LoginCommand));
			_loginButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsLoginButtonEnabled));
			// The same flag drives enabled state and, through the converter, opacity, so a
			// disabled button fades instead of relying on platform styling.
			_loginButton.SetBinding(OpacityProperty, nameof(ViewModel.IsLoginButtonEnabled), converter: new DisableOpacityConverter());

			_hintImage.SetBinding(IsVisibleProperty, nameof(ViewModel.IsHintImageVisible));
			_hintRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ShowHintCommand));

			_hintFrame.SetBinding(IsVisibleProperty, nameof(ViewModel.IsHintVisible));
			_triangleImage.SetBinding(IsVisibleProperty, nameof(ViewModel.IsHintVisible));
			_hintLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Hint));

			_popupLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.IsHintVisible));
			_popupRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.ShowHintCommand));

			// Subscribed here and unsubscribed in RemoveBindings; calling AddBindings twice
			// without RemoveBindings in between would attach each handler twice.
			_usernameEntry.Completed += OnUsernameComplete;
			_passwordEntry.Completed += OnPasswordComplete;
		}

		public override void RemoveBindings()
		{
			// Steps run roughly in reverse of AddBindings, with handlers detached first and the
			// base call last.
			_passwordEntry.Completed -= OnPasswordComplete;
			_usernameEntry.Completed -= OnUsernameComplete;

			_popupRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
			_popupLayout.RemoveBinding(IsVisibleProperty);

			_hintLabel.RemoveBinding(Label.TextProperty);
			_triangleImage.RemoveBinding(IsVisibleProperty);
			_hintFrame.RemoveBinding(IsVisibleProperty);

			_hintRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
			_hintImage.RemoveBinding(IsVisibleProperty);

			_loginButton.RemoveBinding(BackgroundColorProperty);
			_loginButton.RemoveBinding(IsEnabledProperty);
			_loginButton.RemoveBinding(Button.CommandProperty);
			_rememberMeSwitch.RemoveBinding(Switch.IsToggledProperty);

			_passwordEntry.RemoveBinding(Entry.TextProperty);
			_passwordEntry.RemoveBinding(ExtendedEntry.ImageSourceProperty);

			_usernameEntry.RemoveBinding(Entry.TextProperty);
			_usernameEntry.RemoveBinding(ExtendedEntry.ImageSourceProperty);

			_usernameErrorLabel.RemoveBinding(Label.TextProperty);

			base.RemoveBindings();
		}

		/// <summary>
		/// Function called when the page orientation has changed.
		/// </summary>
		public override void OnOrientationChanged(PageOrientation orientation)
		{
			base.OnOrientationChanged(orientation);

			// Tablets keep the sizes from Initialize and BuildLayout; phones get the fixed values
			// below, which replace those from construction and the styles.
			if (Device.Idiom != TargetIdiom.Phone)
				return;

			// Assumes BuildLayout has already run, since it writes to the nested stack layouts
			// that BuildLayout creates.
			if (orientation.IsPortrait())
			{
				WidthRequest = 278;

				_loginFrame.Padding = new Thickness(14, 26);

				_loginLabel.FontSize = 19;

				_usernameEntry.FontSize = 15;
				_usernameEntry.HeightRequest = 40;
				// Same error-label compensation as in BuildLayout, with the phone value 13 and a
				// bottom gap of 8.
				_usernameStackLayout.Padding = new Thickness(0,
															 13 - Styles.UsernameErrorLabel.HeightRequest,
															 0,
															 8);

				_passwordEntry.FontSize = 15;
				_passwordEntry.HeightRequest = 40;

				// need to keep the current spacing because of the bug on iOS
				var rememberMePadding = OnPlatform(-3, 0, 0);

				_rememberMeSwitch.Scale = OnPlatform(.875, 1, 1);
				// With rememberMePadding -3, this gives a horizontal padding of -3 and a vertical
				// padding of 7, matching the value BuildLayout computes for phones.
				_rememberMeStackLayout.Padding = new Thickness(rememberMePadding,
															   10 + rememberMePadding);
				_rememberMeStackLayout.Spacing = 10;
				_rememberMeLabel.FontSize = 15;
				_loginButton.FontSize = 19;
				_loginButton.HeightRequest = 40;
			}
			else
			{
				// Landscape uses a narrower card with smaller fonts, heights and paddings, so the
				// whole form fits the reduced screen height.
				WidthRequest = 222;

				_loginFrame.Padding = new Thickness(11, 11);

				_loginLabel.FontSize = 15;

				_usernameEntry.FontSize = 12;
				_usernameEntry.HeightRequest = 30;
				_usernameStackLayout.Padding = new Thickness(0,
															 15 - Styles.UsernameErrorLabel.HeightRequest,
															 0,
															 4);

				_passwordEntry.FontSize = 12;
				_passwordEntry.HeightRequest = 30;

				// need to keep the current spacing because of the bug on iOS
				var rememberMePadding = OnPlatform(-7, 0, 0);

				_rememberMeSwitch.Scale = OnPlatform(.7, 1, 1);
				_rememberMeStackLayout.Padding = new Thickness(rememberMePadding,
															   10 + rememberMePadding);
				_rememberMeStackLayout.Spacing = 5;
				_rememberMeLabel.FontSize = 12;
				_loginButton.FontSize = 15;
				_loginButton.HeightRequest = 32;
			}
		}

		#endregion

		#region Event Handlers

		void OnUsernameComplete(object o, EventArgs e)
		{
			// Moves focus to the password only when a username is present, so pressing return on
			// an empty field leaves focus where it is.
			if (!string.IsNullOrEmpty(_usernameEntry.Text))
				_passwordEntry.Focus();
		}

		void OnPasswordComplete(object o, EventArgs e)
		{
			// Login starts from the keyboard only when both fields have text; the null-conditional
			// call skips the step if no command is set.
			if (!string.IsNullOrEmpty(_passwordEntry.Text)
				&& !string.IsNullOrEmpty(_usernameEntry.Text))
			{
				ViewModel.LoginCommand?.Execute(null);
			}
		}

		#endregion
	}
}
