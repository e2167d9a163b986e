/*
 * Builds a login-styled card where the user enters the server address, either as a company name
 * between fixed prefix and postfix labels or, in admin mode, as a whole address in a second entry.
 * Initialize creates the controls, BuildLayout places them, ApplyStyles styles them, and
 * AddBindings ties them to HostNameFormViewModel, whose IsAdminMode decides which of the two input
 * rows is visible. ApplyStyles and AddBindings use _companyStackLayout, which only BuildLayout
 * assigns, so they must run after it. RemoveBindings undoes AddBindings in reverse order. Pressing
 * done on either keyboard runs SaveCommand, but only while saving is enabled.
 */
using System;

using Xamarin.Forms;

using Common.UI.Converters;
using Common.Infrastructure.Converters;
using static Common.Resources.AppResources;
using Common.Resources.Multilingual;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.ViewModels.HostName;

using static Common.Resources.AppResources.Constants;
using static Common.Infrastructure.Extensions.DeviceExtensions;

namespace Common.UI.Views.HostName
{
	/// <summary>
	/// Represents the server address form: the company name between the default prefix and postfix,
	/// or, in admin mode, the full URL.
	/// </summary>
	public class HostNameForm : ModeledBaseView<HostNameFormViewModel>
	{
		#region Private Fields

		/// <summary>
		/// One radius rounds both buttons and the frame; OnPlatform picks the value for the running
		/// platform.
		/// </summary>
		private readonly int _buttonAndFrameCornerRadius = OnPlatform(10, 5, 10);
		private readonly int _formVerticalPadding = OnDevice(27, 32);
		private readonly double _entryBorderWidth = OnPlatform(0, 1, 0);
		/// <summary>
		/// Horizontal-only inset shared by the admin entry and the company row, so text starts at
		/// the same place in both modes.
		/// </summary>
		private readonly Thickness _entryPadding = new Thickness(LoginFormHorizontalPadding, 0);

		private ExtendedButton _titleButton;
		private ExtendedLabel _hostNameErrorLabel;
		/// <summary>
		/// Assigned inside BuildLayout rather than Initialize, so it is null until BuildLayout has
		/// run.
		/// </summary>
		private StackLayout _companyStackLayout;
		private ExtendedLabel _prefixLabel;
		private ExtendedEntry _companyEntry;
		private ExtendedLabel _postfixLabel;
		private ExtendedEntry _hostNameEntry;
		private ExtendedButton _cancelButton;
		private ExtendedButton _saveButton;
		private ExtendedFrame _hostNameFrame;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds nothing here; the controls are created only when Initialize, BuildLayout and
		/// ApplyStyles are called.
		/// </summary>
		public HostNameForm() : this(false) { }

		/// <summary>
		/// Instantiate a <see cref="HostNameForm"/>; as with the login form, only a temporary form
		/// (used for centering) builds itself in the constructor.
		/// </summary>
		public HostNameForm(bool isTemp)
		{
			// A temporary form gets controls, layout and styles but never AddBindings, so it has
			// no link to a view model.
			if (isTemp)
			{
				Initialize();
				BuildLayout();
				ApplyStyles();
			}
		}

		#endregion

		#region Overridden Methods

		public override void Initialize()
		{
			base.Initialize();

			// Tapping the title switches between the company name and the full URL.
			_titleButton = new ExtendedButton
			{
				HorizontalOptions = LayoutOptions.Start,
				Text = CommonLabels.HostNameFormTitle,
			};

			// Text aligns to the bottom so a message sits right above the input it refers to.
			_hostNameErrorLabel = new ExtendedLabel
			{
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.End,
			};

			_prefixLabel = new ExtendedLabel
			{
				VerticalTextAlignment = TextAlignment.Center,
				Text = HostNameFormViewModel.DefaultPrefix,
			};

			_companyEntry = new ExtendedEntry
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BorderWidth = 0,
				Keyboard = Keyboard.Url,
			};

			_postfixLabel = new ExtendedLabel
			{
				VerticalTextAlignment = TextAlignment.Center,
				Text = HostNameFormViewModel.DefaultPostfix,
			};

			// Custom padding set to _entryPadding lines its text up with the prefix in the company
			// row.
			_hostNameEntry = new ExtendedEntry
			{
				BorderWidth = _entryBorderWidth,
				UseCustomPadding = true,
				Padding = _entryPadding,
				Keyboard = Keyboard.Url,
			};

			_cancelButton = new ExtendedButton
			{
				CornerRadius = _buttonAndFrameCornerRadius,
				Text = CommonLabels.Cancel,
			};

			// Disabled text stays white; the disabled look comes from the opacity binding in
			// AddBindings instead.
			_saveButton = new ExtendedButton
			{
				CornerRadius = _buttonAndFrameCornerRadius,
				Text = CommonLabels.Save,
				DisableTextColor = Color.White,
				UseCustomDisableTextColor = true,
			};

			_hostNameFrame = new ExtendedFrame
			{
				Padding = new Thickness(LoginFormHorizontalPadding, _formVerticalPadding),
				HasShadow = false,
				CornerRadius = _buttonAndFrameCornerRadius
			};
		}

		public override void BuildLayout()
		{
			base.BuildLayout();

			// Both input rows sit in one inner stack, and only one is visible at a time. Its top
			// inset is OnDevice(13, 22) minus the error label's HeightRequest, so the error label
			// takes space that would otherwise be padding: a label height of 10 leaves 3 on the
			// first device kind.
			_hostNameFrame.Content = new StackLayout
			{
				Padding = 0,
				Spacing = 0,
				Children =
				{
					_titleButton,
					new StackLayout
					{
						Padding = new Thickness(0, OnDevice(13, 22) - Styles.UsernameErrorLabel.HeightRequest, 0, OnDevice(10, 12)),
						Spacing = 1,
						Children =
						{
							_hostNameErrorLabel,
							(_companyStackLayout = new StackLayout
							{
								Orientation = StackOrientation.Horizontal,
								Padding = _entryPadding,
								Spacing = 0,
								Children =
								{
									_prefixLabel,
									_companyEntry,
									_postfixLabel,
								},
							}),
							_hostNameEntry,
						},
					},
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						Spacing = LoginFormHorizontalPadding,
						Children =
						{
							_cancelButton,
							_saveButton,
						},
					},
				},
			};

			Content = _hostNameFrame;
			// The card's width is fixed to the LoginFormWidth constant.
			WidthRequest = LoginFormWidth;
		}

		public override void ApplyStyles()
		{
			base.ApplyStyles();

			_titleButton.SetStyle(Styles.HostNameHeaderLabel);
			// This style's HeightRequest also sets the padding in BuildLayout, so changing it
			// shifts the input rows.
			_hostNameErrorLabel.SetStyle(Styles.UsernameErrorLabel);

			// The company entry has no background of its own: the row around it carries the
			// entry look, with the fixed prefix and postfix in gray.
			_companyStackLayout.BackgroundColor = Styles.UsernameLabel.Background;
			_prefixLabel.SetStyle(Styles.HostNameInputLabel);
			_companyEntry.SetStyle(Styles.HostNameHiddenInputLabel);
			_postfixLabel.SetStyle(Styles.HostNameInputLabel);
			_hostNameEntry.SetStyle(Styles.UsernameLabel);

			_cancelButton.SetStyle(Styles.CancelButton);
			_saveButton.SetStyle(Styles.HostNameButton);

			_hostNameFrame.BackgroundColor = Colors.LoginFormBackground;
		}

		public override void AddBindings()
		{
			base.AddBindings();

			_titleButton.SetBinding(Button.CommandProperty, nameof(ViewModel.ChangeModeCommand));
			_hostNameErrorLabel.SetBinding(Label.TextProperty, nameof(ViewModel.HostNameError));

			// The company row shows when IsAdminMode is false and the full entry when it is true,
			// so exactly one input is visible.
			_companyStackLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.IsAdminMode), converter: new InverseBooleanConverter());
			// Two-way, so each keystroke updates the view model, which recomputes IsSaveEnabled
			// for the Save button.
			_companyEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.HostNameCompany), BindingMode.TwoWay);
			_companyEntry.SetBinding(Entry.PlaceholderProperty, nameof(ViewModel.HostNameCompanyPlaceholder));

			_hostNameEntry.SetBinding(IsVisibleProperty, nameof(ViewModel.IsAdminMode));
			_hostNameEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.HostName), BindingMode.TwoWay);
			_hostNameEntry.SetBinding(Entry.PlaceholderProperty, nameof(ViewModel.HostNamePlaceholder));

			_cancelButton.SetBinding(Button.CommandProperty, nameof(ViewModel.CancelCommand));
			_saveButton.SetBinding(Button.CommandProperty, nameof(ViewModel.SaveCommand));
			_saveButton.SetBinding(IsEnabledProperty, nameof(ViewModel.IsSaveEnabled));
			// With disabled text kept white, the converter turns IsSaveEnabled into opacity as the
			// only sign that Save is off.
			_saveButton.SetBinding(OpacityProperty, nameof(ViewModel.IsSaveEnabled), converter: new DisableOpacityConverter());

			// Subscribed on each call, so every AddBindings must be matched by a RemoveBindings,
			// or a done key press saves twice.
			_companyEntry.Completed += OnEntryCompleted;
			_hostNameEntry.Completed += OnEntryCompleted;
		}

		/// <summary>
		/// Mirrors AddBindings in reverse: handlers first, base last, the opposite of AddBindings
		/// calling base first.
		/// </summary>
		public override void RemoveBindings()
		{
			_hostNameEntry.Completed -= OnEntryCompleted;
			_companyEntry.Completed -= OnEntryCompleted;

			_saveButton.RemoveBinding(OpacityProperty);
			_saveButton.RemoveBinding(IsEnabledProperty);
			_saveButton.RemoveBinding(Button.CommandProperty);
			_cancelButton.RemoveBinding(Button.CommandProperty);

			_hostNameEntry.RemoveBinding(Entry.PlaceholderProperty);
			_hostNameEntry.RemoveBinding(Entry.TextProperty);
			_hostNameEntry.RemoveBinding(IsVisibleProperty);

			_companyEntry.RemoveBinding(Entry.PlaceholderProperty);
			_companyEntry.RemoveBinding(Entry.TextProperty);
			_companyStackLayout.RemoveBinding(IsVisibleProperty);

			_hostNameErrorLabel.RemoveBinding(Label.TextProperty);
			_titleButton.RemoveBinding(Button.CommandProperty);

			base.RemoveBindings();
		}

		#endregion

		#region Event Handlers

		void OnEntryCompleted(object o, EventArgs e)
		{
			// The keyboard's done action saves only when the Save button would be enabled.
			if (ViewModel.IsSaveEnabled)
				ViewModel.SaveCommand?.Execute(null);
		}

		#endregion
	}
}
