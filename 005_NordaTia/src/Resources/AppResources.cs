/*
 * Holds the app's shared look: colors, numeric layout limits, safe-area values and the label,
 * button, toast and search-bar styles used across its screens. Members declared with "=" are
 * static fields, evaluated once when their nested class is first initialized, so every reader
 * shares one instance; members declared with "=>" are properties that build a new value on each
 * read and can pick up runtime changes such as the safe area. Several styles start from another
 * style through the constructor that takes one, then override a few settings. Some constants read
 * DependencyService during type initialization, so those services must be registered before first
 * use.
 */
using System;
using Common;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.Interfaces;
using Common.Resources;
using Common.Resources.Multilingual;
using Xamarin.Forms;
using static Common.Resources.AppResources;
using static NordaTia.Resources.AppResources.Colors;

namespace NordaTia.Resources
{
	/// <summary>
	/// Shares its name with Common.Resources.AppResources, which is also imported with using
	/// static. Inside this class a bare AppResources or Constants resolves to the nested members
	/// here, so members of the common class have to be fully qualified.
	/// </summary>
	public static class AppResources
	{
		/// <summary>
		/// Color is a struct. A style field initialized from one of these colors keeps the value it
		/// read at that moment, even if the color field is reassigned later.
		/// </summary>
		public static class Colors
		{
			/// <summary>
			/// Plain static fields that are not readonly, so any assignment changes the color for
			/// every later reader. Style fields that were already initialized keep their old value.
			/// </summary>
			public static Color SwapMenuItemBackground = Color.FromRgb(110, 183, 221);
			public static Color OfferMenuItemBackground = Color.FromRgb(98, 191, 191);

			/// <summary>
			/// Imported through "using static NordaTia.Resources.AppResources.Colors", so the
			/// styles below can write AppColors.X without the Colors prefix. Gray (127) and
			/// AdditionalGray (137) are separate values and cannot be swapped for each other.
			/// </summary>
			public static class AppColors
			{
				public static Color MainOrange = Color.FromRgb(252, 137, 19);
				public static Color Blue = Color.FromRgb(100, 178, 215);
				public static Color Green = Color.FromRgb(95, 195, 195);
				public static Color Red = Color.FromRgb(251, 84, 84);
				public static Color Black = Color.FromRgb(0, 0, 0);
				public static Color AdditionalGray = Color.FromRgb(137, 137, 137);
				public static Color Gray = Color.FromRgb(127, 127, 127);
				public static Color AdditionalGreen = Color.FromRgb(2, 159, 0);
				public static Color DarkGray = Color.FromRgb(80, 80, 80);
				public static Color AdditionalBlue = Color.FromRgb(0, 122, 255);
			}

			/// <summary>
			/// Expression-bodied properties, so each read returns a newly built Color and none of
			/// these can be reassigned.
			/// </summary>
			public static class Text
			{
				public static Color White => Color.FromRgb(255, 255, 255);
				public static Color GrayLabel => Color.FromRgb(153, 153, 153);
				public static Color Gray127 => Color.FromRgb(127, 127, 127);
			}

			public static class Background
			{
				/// <summary>
				/// Read-only background colors. Each access calls Color.FromRgb again.
				/// </summary>
				public static Color MainDark => Color.FromRgb(10, 36, 61);
				public static Color LightGray => Color.FromRgb(239, 239, 239);
				public static Color IncommingMessage => Color.FromRgb(220, 220, 220);
				public static Color BottomStatusBar => Color.FromRgb(202, 202, 202);
				public static Color SeparatorColor => Color.FromRgb(232, 232, 232);
			}

			public static class Calendar
			{
				/// <summary>
				/// Forwards to AppColors.MainOrange on every read, so if that field is reassigned
				/// the calendar orange follows it.
				/// </summary>
				public static Color Orange => AppColors.MainOrange;
				public static Color Gray => Color.FromRgb(242, 242, 242);
				public static Color Red => Color.FromRgb(204, 97, 82);
				public static Color LightRed => Color.FromRgb(222, 154, 144);
				public static Color Blue => Color.FromRgb(128, 176, 209);
				public static Color LightBlue => Color.FromRgb(179, 208, 227);
				public static Color Green => Color.FromRgb(47, 198, 27);
				/// <summary>
				/// The only calendar color taken from the built-in Color.Black rather than an RGB
				/// triple.
				/// </summary>
				public static Color Blackout => Color.Black;
				public static Color PastBorderGray => Color.FromRgb(153, 153, 153);
				public static Color PastDayGray => Color.FromRgb(112, 112, 112);
				public static Color PastDayAvailableGray => Color.FromRgb(178, 178, 178);
				public static Color PastDayGrayForRed => Color.FromRgb(188, 188, 188);
				public static Color PastDayForGray => Color.FromRgb(112, 112, 112);
			}
		}

		/// <summary>
		/// The const members are compiled into each caller as literal values. The static readonly
		/// members are computed at run time, once, when Constants is first initialized, and keep
		/// that value afterwards.
		/// </summary>
		public static class Constants
		{
			public const int MaxPhotoSize = 640;
			public const int MaxPhoneLength = 30;
			public const int MaxEmailLength = 75;
			public const int MaxNameLength = 40;
			public const int DownloadInterval = 60;
			public const int ListFloatingButtonFooterHeight = 60;

			/// <summary>
			/// Runs the base size through the DeviceValue extension one time at type
			/// initialization. A change in what DeviceValue returns later does not reach these
			/// fields.
			/// </summary>
			public static readonly int ButtonHeight = 44.DeviceValue();
			public static readonly int ButtonWidth = 250.DeviceValue();
			public static readonly int ButtonCornerRadius = 7.DeviceValue();

			/// <summary>
			/// Each of these passes a base value and one alternative to the OnDevice extension. The
			/// result is fixed when Constants is first initialized.
			/// </summary>
			public static readonly int FrameCornerRadius = 8.OnDevice(12);
			public static readonly int FramePadding = 16.OnDevice(24);

			public static readonly int EmptyCellHeight = 20.OnDevice(30);
			public static readonly int ToastCornerRadius = 12.OnDevice(18);

			public static readonly int RowHeight = 60.OnDevice(90);
			/// <summary>
			/// First computes ceil(90 × FontScalingFactor) and passes it to OnPlatform together
			/// with 0, then runs that result through OnDevice with 120. For example, a factor of
			/// 1.15 gives 103.5, which rounds up to 104. Because this is a static readonly field,
			/// the font service is resolved during type initialization.
			/// </summary>
			public static readonly int MaxEditorHeight = 80.OnPlatform((int)Math.Ceiling(90.0f * FontScalingFactor), 0).OnDevice(120);
			public static readonly int SeparatorPadding = 6.DeviceValue();
			public static readonly int ArrowImageSize = 10.DeviceValue();
			public static readonly float HeaderRadius = 15.DeviceValue();
			/// <summary>
			/// Scales the OnDevice result by the font factor and rounds up. For example, if
			/// OnDevice yields 90 and the factor is 1.2, the result is 108. If OnDevice yields 130
			/// and the factor is 1.0, the result stays 130.
			/// </summary>
			public static readonly int TimeAreaWidth = (int)Math.Ceiling(FontScalingFactor * 90.OnDevice(130));

			/// <summary>
			/// Recomputed on every read. When the safe area is zero it uses 20. Otherwise it casts
			/// SafeArea.Top to int, which truncates (47.6 becomes 47). The chosen value then goes
			/// through OnPlatform(0, 0). This member reads BaseAppSettings.Instance, while
			/// SafeAreaResources reads AppSettings.Instance.
			/// </summary>
			public static double StatusBarPadding => (BaseAppSettings.Instance.SafeArea.IsZero() ? 20 : (int)BaseAppSettings.Instance.SafeArea.Top).OnPlatform(0, 0);

			/// <summary>
			/// Private. It is read by two static readonly initializers, so IDeviceInfoService must
			/// be resolvable when Constants is first used, or initialization of the whole class
			/// fails.
			/// </summary>
			private static float FontScalingFactor => DependencyService.Resolve<IDeviceInfoService>().FontScalingFactor;
		}

		/// <summary>
		/// Every member here is a property that reads AppSettings.Instance.SafeArea on each access,
		/// so values follow the current safe area instead of a cached one.
		/// </summary>
		public static class SafeAreaResources 
		{
			public static Thickness SafeArea => AppSettings.Instance.SafeArea;
			/// <summary>
			/// Bottom is a double, so halving it keeps any fraction. For example, DeviceValue
			/// returning 50 and a bottom inset of 34 gives 67. With a zero inset the result is just
			/// the DeviceValue result.
			/// </summary>
			public static double ButtonMainHeight => 50.DeviceValue() + SafeArea.Bottom/2;
			/// <summary>
			/// Sets only Top. It is -18 when the safe area applies and 0 otherwise; Left, Right and
			/// Bottom stay 0.
			/// </summary>
			public static Thickness ButtonMainContentInsets => new Thickness { Top = SafeArea.IsSafeAreaApplicable() ? -18 : 0 };
			/// <summary>
			/// Returns null when the safe area does not apply, so callers must accept a missing
			/// footer. Otherwise each read creates a new ContentView whose height equals the bottom
			/// inset.
			/// </summary>
			public static ContentView ListFooterView => !SafeArea.IsSafeAreaApplicable() ? null : new ContentView{ HeightRequest =  SafeArea.Bottom };

		}

		/// <summary>
		/// Field styles are single shared instances, so changing a property on one changes it for
		/// every view using it. Property styles hand each caller its own object.
		/// </summary>
		public static class Styles
		{
			/// <summary>
			/// Margin uses the fully qualified Common Constants.HorizontalPadding for both sides,
			/// because a bare Constants would mean the nested class above. Bottom is then set to
			/// 10. MultiplyAlpha(0.85) on opaque white gives a background at 85% alpha.
			/// </summary>
			public static SearchBarStyle SearchBarStyle => new SearchBarStyle()
			{
				Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0) { Bottom = 10 },
				Background = Color.White.MultiplyAlpha(0.85),
				Text = Color.Black,
				Placeholder = CommonLabels.Search,
				PlaceHolderColor = AppColors.AdditionalGray,
				CancelButton = AppColors.MainOrange.OnPlatform(Color.Default, default(Color)),
				HeightRequest = 40.DeviceValue(),
				CornerRadius = 10.DeviceValue(),
				FontSize = 34.DeviceValue()
			};

			/// <summary>
			/// From here on, the styles assigned with "=" are created once, in declaration order,
			/// when Styles is first initialized. Their OnDevice font sizes are fixed at that point.
			/// </summary>
			public static LabelStyle AccountActionLabelStyle = new LabelStyle
			{
				Text = Color.White,
				FontSize = 28.OnDevice(40)
			};

			public static LabelStyle PositionLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 30.OnDevice(40),
				Font = FontType.Bold
			};

			public static LabelStyle StationLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 26.OnDevice(36)
			};

			public static LabelStyle TimeLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 30.OnDevice(40)
			};

			public static LabelStyle ActionLabelStyle = new LabelStyle
			{
				Text = Color.White,
				FontSize = 28.OnDevice(38)
			};

			public static LabelStyle HoursLabelStyle = new LabelStyle
			{
				Text = Color.Gray,
				FontSize = 26.OnDevice(36)
			};

			public static LabelStyle LocationLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 24.OnDevice(34),
				Font = FontType.Bold
			};

			public static LabelStyle DateRangeLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 40.OnDevice(50)
			};

			public static LabelStyle TotalHoursLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 24.OnDevice(34)
			};

			/// <summary>
			/// HeightRequest is the literal 30 and does not go through DeviceValue or OnDevice,
			/// unlike the font size.
			/// </summary>
			public static LabelStyle RefreshAtLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 22.OnDevice(32),
				HeightRequest = 30		
			};

			public static LabelStyle EmployeeLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 34.OnDevice(44)
			};

			public static LabelStyle ShiftCountLabelStyle = new LabelStyle
			{
				Text = AppColors.AdditionalGray,
				FontSize = 30.OnDevice(40)
			};

			public static LabelStyle NoEmployeeLabelStyle = new LabelStyle
			{
				Text = AppColors.AdditionalGray,
				FontSize = 44.OnDevice(56),
				Font = FontType.Regular
			};

			public static LabelStyle NameLabelStyle = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 34.OnDevice(44),
				Font = FontType.Bold
			};

			/// <summary>
			/// Starts from the common library's navigation button style and overrides only the text
			/// color. The name is fully qualified because Styles alone would resolve to this nested
			/// class.
			/// </summary>
			public static ButtonStyle Navigation => new ButtonStyle(Common.Resources.AppResources.Styles.NavigationButtonStyle)
			{
				Text = AppColors.MainOrange
			};

			/// <summary>
			/// The shift-note styles differ only in color, size and font. The Empty variants pair
			/// AppColors.Gray with the same size and font as their filled counterparts.
			/// </summary>
			public static LabelStyle ShiftNotesBusinessDateStyle => new LabelStyle
			{
				Text = AppColors.DarkGray,
				FontSize = 22.DeviceValue(),
				Font = FontType.Regular
			};

			public static LabelStyle ShiftNotesLocationStyle => new LabelStyle
			{
				Text = AppColors.Black,
				FontSize = 22.DeviceValue(),
				Font = FontType.Regular
			};

			public static LabelStyle ShiftNotesSubjectStyle => new LabelStyle
			{
				Text = AppColors.Black,
				FontSize = 34.DeviceValue(),
				Font = FontType.Bold
			};

			public static LabelStyle ShiftNotesEmptySubjectStyle => new LabelStyle
			{
				Text = AppColors.Gray,
				FontSize = 34.DeviceValue(),
				Font = FontType.Bold
			};

			public static LabelStyle ShiftNotesMessageStyle => new LabelStyle
			{
				Text = AppColors.Black,
				FontSize = 30.DeviceValue(),
				Font = FontType.Italic
			};

			public static LabelStyle ShiftNotesEmptyMessageStyle => new LabelStyle
			{
				Text = AppColors.Gray,
				FontSize = 30.DeviceValue(),
				Font = FontType.Italic
			};

			public static LabelStyle ShiftNotesSentDateStyle => new LabelStyle
			{
				Text = AppColors.DarkGray,
				FontSize = 22.DeviceValue(),
				Font = FontType.Italic
			};

			public static LabelStyle SegmentedControlStyle => new LabelStyle()
			{
				Text = AppColors.MainOrange,
				FontSize = 26.DeviceValue(),
				Font = FontType.Regular
			};

			/// <summary>
			/// Its corner radius reads Constants.ToastCornerRadius, which initializes Constants and
			/// its font-service lookup if that has not happened yet. The background is MainOrange
			/// at 80% alpha.
			/// </summary>
			public static ToastViewStyle ToastViewStyle = new ToastViewStyle()
			{
				Text = Color.White,
				Background = AppColors.MainOrange.MultiplyAlpha(0.8),
				FontSize = 28.OnDevice(36),
				CornerRadius = Constants.ToastCornerRadius
			};

			public static LabelStyle CheckableCellLabel = new LabelStyle
			{
				Text = Color.Black,
				FontSize = 30.OnDevice(45)
			};

			/// <summary>
			/// Both members are properties, so each slide-menu view gets its own style instance.
			/// </summary>
			public static class SlideMenu
			{
				public static LabelStyle VerifyLabel => new LabelStyle()
				{
					Text = Color.White,
					Font = FontType.Regular,
					FontSize = 26.OnDevice(36)
				};

				public static ButtonStyle LogoutButtonStyle => new ButtonStyle
				{
					Text = Color.White,
					FontSize = 30.DeviceValue(),
					Font = FontType.Regular
				};
			}

			public static class AvailableShifts
			{
				/// <summary>
				/// All five swap-info styles use AppColors.DarkGray. They differ only in bold and
				/// in the base and alternative values passed to OnDevice.
				/// </summary>
				public static class SwapInfo
				{
					public static LabelStyle Location => new LabelStyle
					{
						Font = FontType.Bold,
						FontSize = 20.OnDevice(30),
						Text = AppColors.DarkGray
					};

					public static LabelStyle Date => new LabelStyle
					{
						Font = FontType.Bold,
						FontSize = 26.OnDevice(39),
						Text = AppColors.DarkGray
					};

					public static LabelStyle Time => new LabelStyle
					{
						FontSize = 24.OnDevice(36),
						Text = AppColors.DarkGray
					};

					public static LabelStyle Title => new LabelStyle
					{
						Font = FontType.Bold,
						FontSize = 24.OnDevice(36),
						Text = AppColors.DarkGray
					};

					public static LabelStyle SubTitle => new LabelStyle
					{
						FontSize = 20.OnDevice(30),
						Text = AppColors.DarkGray
					};
				}
			}

			public static class MessageCenter
			{
				/// <summary>
				/// No Text color is set, so the label falls back to whatever LabelStyle or the view
				/// uses by default.
				/// </summary>
				public static LabelStyle SwitchItemLabelStyle = new LabelStyle
				{
					FontSize = 26.OnDevice(39)
				};

				public static LabelStyle CountLabelStyle = new LabelStyle
				{
					FontSize = 22.OnDevice(33),
					Font = FontType.Bold
				};

				public static LabelStyle SubjectLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					FontSize = 30.OnDevice(45)
				};

				/// <summary>
				/// Built from SwitchItemLabelStyle through the constructor that takes another
				/// style. Static field initializers run in textual order, so the base field must
				/// stay declared above this one or it will still be null here.
				/// </summary>
				public static LabelStyle SenderLabelStyle = new LabelStyle(SwitchItemLabelStyle)
				{
					Text = Color.Black
				};

				/// <summary>
				/// Built on the same base as SenderLabelStyle and differs only in text color.
				/// </summary>
				public static LabelStyle DateTimeLabelStyle = new LabelStyle(SwitchItemLabelStyle)
				{
					Text = Color.Gray
				};
			}

			public static class NewMessage
			{
				public static LabelStyle TextLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					Background = Color.White,
					FontSize = 30.OnDevice(45)
				};

				public static LabelStyle SendToLabelStyle = new LabelStyle()
				{
					Text = AppColors.AdditionalGray,
					FontSize = 24.OnDevice(36)
				};
			}

			public static class MessageDetails
			{
				public static LabelStyle RecipientLabelStyle = new LabelStyle()
				{
					Text = Color.Black,
					FontSize = 26.OnDevice(39),
					HeightRequest = 30.OnDevice(45)
				};

				public static LabelStyle GroupNameLabelStyle = new LabelStyle
				{
					Text = Color.White,
					Font = FontType.Bold,
					FontSize = 26.OnDevice(39)
				};

				/// <summary>
				/// Depends on RecipientLabelStyle being initialized first. It adds bold to the
				/// recipient style's color, size and height.
				/// </summary>
				public static LabelStyle NotReadRecipientLabelStyle = new LabelStyle(RecipientLabelStyle)
				{
					Font = FontType.Bold
				};

				public static LabelStyle SubjectLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 34.OnDevice(51)
				};

				public static LabelStyle InfoLabelStyle = new LabelStyle
				{
					Text = AppColors.DarkGray,
					FontSize = 22.OnDevice(33)
				};

				public static LabelStyle LocationLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					FontSize = 22.OnDevice(33)
				};

				public static LabelStyle MessageLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					FontSize = 30.OnDevice(45)
				};

				public static ButtonStyle SeeMoreButtonStyle = new ButtonStyle
				{
					Text = AppColors.MainOrange,
					FontSize = 22.OnDevice(33),
					Background = Color.Transparent
				};

				/// <summary>
				/// Uses the same 12 and 18 as Constants.ToastCornerRadius, but calls OnDevice
				/// directly instead of reading the constant.
				/// </summary>
				public static ButtonStyle GroupButtonStyle = new ButtonStyle
				{
					BorderColor = Color.Black,
					Text = Color.Black,
					Background = Color.Transparent,
					BorderWidth = 1f,
					CornerRadius = 12.OnDevice(18),
					FontSize = 26.OnDevice(39)
				};
			}


			public static class MyProfile
			{
				public static LabelStyle Name => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 40.DeviceValue()
				};

				public static LabelStyle Option => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 32.DeviceValue()
				};
				
				/// <summary>
				/// A shared field instance. PopupEntry below is built from it, so it has to stay
				/// declared before PopupEntry.
				/// </summary>
				public static LabelStyle ValueEntry = new LabelStyle
				{
					Text = Color.Black,
					PlaceHolderColor = AppColors.AdditionalGray,
					BorderColor = Color.White,
					FontSize = 30.DeviceValue()
				};
				
				public static LabelStyle CountryLabel = new LabelStyle
				{
					Text = Color.Black,
					FontSize = 34.DeviceValue()
				};
				
				public static LabelStyle LinkLabel => new LabelStyle
				{
					Text = AppColors.MainOrange,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle SmallNameLabel = new LabelStyle
				{
					Text = Colors.Text.GrayLabel,
					FontSize = 22.DeviceValue()
				};

				/// <summary>
				/// Depends on SmallNameLabel, declared above it. It replaces the gray label color
				/// with Color.Gray and adds bold.
				/// </summary>
				public static LabelStyle SectionNameLabel = new LabelStyle(SmallNameLabel)
				{
					Text = Color.Gray,
					Font = FontType.Bold
				};

				public static LabelStyle ValueLabel = new LabelStyle
				{
					Text = AppColors.AdditionalGray,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle ErrorLabel = new LabelStyle(SmallNameLabel)
				{
					Text = AppColors.Red
				};

				public static ButtonStyle SwitchButton => new ButtonStyle
				{
					FontSize = 26.DeviceValue(),
					CornerRadius = 0
				};

				/// <summary>
				/// Starts a chain: NameLabel is built from SmallNameLabel, PopupTitleLabel from
				/// NameLabel, and PopupTextLabel from PopupTitleLabel. Each one must stay below the
				/// one it uses, or the constructor receives null during initialization.
				/// </summary>
				public static LabelStyle NameLabel = new LabelStyle(SmallNameLabel)
				{
					FontSize = 34.DeviceValue()
				};

				public static LabelStyle PopupTitleLabel = new LabelStyle(NameLabel)
				{
					Text = Color.Black
				};

				public static LabelStyle PopupTextLabel = new LabelStyle(PopupTitleLabel)
				{
					FontSize = 26.DeviceValue()
				};

				public static LabelStyle StatusLabelStyle => new LabelStyle
				{
					Text = Color.White,
					FontSize = 30.DeviceValue()
				};

				public static ButtonStyle PopupButtonStyle = new ButtonStyle()
				{
					Text = AppColors.AdditionalBlue,
					FontSize = 34.DeviceValue()
				};

				/// <summary>
				/// HeightRequest uses the double overload 25d with OnDevice(37) rather than the int
				/// form used elsewhere.
				/// </summary>
				public static LabelStyle PopupEntry = new LabelStyle(ValueEntry)
				{
					BorderColor = AppColors.DarkGray,
					Background = Color.White,
					HeightRequest = 25d.OnDevice(37)
				};
				
			}

			public static class ChangePassword
			{
				public static LabelStyle RequirementLabel = new LabelStyle()
				{
					Text = AppColors.AdditionalGray,
					FontSize = 26.OnDevice(39),
					HeightRequest = 30.OnDevice(45)
				};
			}

			public static class MyTime
			{
				public static LabelStyle TimeOffHeaderLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					FontSize = 30.DeviceValue(),
					Font = FontType.Bold
				};

				public static LabelStyle TimeOffBalanceDescriptionLabelStyle = new LabelStyle
				{
					Text = Color.Black,
					FontSize = 30.DeviceValue()
				};

				/// <summary>
				/// Both of the next two styles are built from TimeOffBalanceDescriptionLabelStyle,
				/// one with a smaller font and one with an orange color, so that field must stay
				/// declared first.
				/// </summary>
				public static LabelStyle TimeOffBalanceHoursLabelStyle = new LabelStyle(TimeOffBalanceDescriptionLabelStyle)
				{
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle TimeOffBalanceSeeMoreLabelStyle = new LabelStyle(TimeOffBalanceDescriptionLabelStyle)
				{
					Text = AppColors.MainOrange
				};

				public static LabelStyle NoTimeOffRequestsMainLabelStyle = new LabelStyle
				{
					FontSize = 44.DeviceValue(),
					Text = AppColors.Gray,
					Font = FontType.Regular
				};

				public static LabelStyle NoTimeOffRequestsSmallLabelStyle = new LabelStyle
				{
					FontSize = 30.DeviceValue(),
					Text = AppColors.Gray
				};

				public static LabelStyle CalendarDetailsMarkerStyle = new LabelStyle
				{
					FontSize = 26.DeviceValue(),
					Text = AppColors.Gray
				};

				public static LabelStyle CalendarDetailsDescriptionStyle = new LabelStyle
				{
					FontSize = 24.DeviceValue(),
					Text = AppColors.Gray,
					Font = FontType.Italic
				};
			}

			public static class AllowPermissions
			{
				public static LabelStyle TitleStyle => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 48.OnDevice(72)
				};
				
				public static LabelStyle MessageStyle => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 34.OnDevice(51)
				};
			}

			public static class Buttons
			{
				/// <summary>
				/// Takes its size and corner radius from Constants, so reading it forces Constants
				/// to initialize, including its DependencyService lookup.
				/// </summary>
				public static ButtonStyle Button => new ButtonStyle
				{
					HeightRequest = Constants.ButtonHeight,
					WidthRequest = Constants.ButtonWidth,
					CornerRadius = Constants.ButtonCornerRadius,
					Background = AppColors.MainOrange,
					FontSize = 34.DeviceValue(),
					Text = Color.White
				};

				/// <summary>
				/// Its height comes from SafeAreaResources.ButtonMainHeight, which is re-evaluated
				/// on each read of this property, so a new style reflects the current bottom inset.
				/// </summary>
				public static ButtonStyle ButtonMain => new ButtonStyle
				{
					Background = AppColors.MainOrange,
					HeightRequest = SafeAreaResources.ButtonMainHeight,
					Text = Color.White,
					FontSize = 34.OnDevice(51),
					CornerRadius = 0
				};

				/// <summary>
				/// Each of these builds a fresh ButtonMain and then overrides one setting.
				/// ButtonMainList replaces the safe-area height with a plain DeviceValue height.
				/// </summary>
				public static ButtonStyle ButtonMainList => new ButtonStyle(ButtonMain)
				{
					HeightRequest = 50.DeviceValue()
				};

				public static ButtonStyle ButtonBlue => new ButtonStyle(ButtonMain)
				{
					Background = AppColors.Blue
				};

				public static ButtonStyle ButtonGreen => new ButtonStyle(ButtonMain)
				{
					Background = AppColors.Green
				};

				public static ButtonStyle ButtonGray => new ButtonStyle(ButtonMain)
				{
					Background = AppColors.AdditionalGray
				};

				public static ButtonStyle Link => new ButtonStyle
				{
					Background = Color.Transparent,
					Text = AppColors.MainOrange,
					FontSize = 30.DeviceValue()
				};
			}

			public static class Entries
			{
				public static LabelStyle MessageEntryStyle = new LabelStyle
				{
					Text = Color.Black,
					PlaceHolderColor = AppColors.AdditionalGray,
					BorderColor = Color.White,
					FontSize = 30.OnDevice(40)
				};
			}

			/// <summary>
			/// In the Black, Gray, White and PastDay names, the number is half the value passed to
			/// DeviceValue (Black17 uses 34, Gray11 uses 22). Light variants set FontType.Regular,
			/// and names without a weight suffix set no Font at all.
			/// </summary>
			public static class Labels
			{
				public static LabelStyle ListItemTitle => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle ListItemTitleInactive => new LabelStyle
				{
					Text = AppColors.AdditionalGray,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle ListItemSubTitle => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Regular,
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle Black11Bold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 22.DeviceValue()
				};

				public static LabelStyle Black12 => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle Black12Light => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Regular,
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle Black12Bold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle Black13 => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 26.DeviceValue()
				};

				public static LabelStyle Black13Bold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 26.DeviceValue()
				};

				public static LabelStyle Black13Light => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Regular,
					FontSize = 26.DeviceValue()
				};

				public static LabelStyle Black14 => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 28.DeviceValue()
				};

				public static LabelStyle Black14Bold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 28.DeviceValue()
				};

				public static LabelStyle Black15 => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle Black15Light => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Regular,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle Black15Bold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle Black17 => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 34.DeviceValue()
				};

				public static LabelStyle Black17Light => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Regular,
					FontSize = 34.DeviceValue()
				};
				
				/// <summary>
				/// The past-day styles keep the Black17Light size and font but take their color
				/// from Colors.Calendar. Each read goes through a property, so it picks up the
				/// current calendar gray.
				/// </summary>
				public static LabelStyle PastDay17Light => new LabelStyle
				{
					Text = Colors.Calendar.PastDayGray,
					Font = FontType.Regular,
					FontSize = 34.DeviceValue()
				};

				public static LabelStyle PastDayAvailable17Light => new LabelStyle
				{
					Text = Colors.Calendar.PastDayAvailableGray,
					Font = FontType.Regular,
					FontSize = 34.DeviceValue()
				};
				public static LabelStyle PastDayForRed17Light => new LabelStyle
				{
					Text = Colors.Calendar.PastDayGrayForRed,
					Font = FontType.Regular,
					FontSize = 34.DeviceValue()
				};

				public static LabelStyle Black17Bold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 34.DeviceValue()
				};

				public static LabelStyle Black20 => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 40.DeviceValue(),
				};

				public static LabelStyle SmallBold => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Bold,
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle Small => new LabelStyle
				{
					Text = Color.Black,
					Font = FontType.Regular,
					FontSize = 22.DeviceValue()
				};

				public static LabelStyle SmallGray => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 22.DeviceValue()
				};

				public static LabelStyle NormalGray => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 30.DeviceValue()
				};

				public static LabelStyle Gray11Light => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 22.DeviceValue(),
					Font = FontType.Regular
				};

				public static LabelStyle Gray11Bold => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 22.DeviceValue(),
					Font = FontType.Bold
				};

				public static LabelStyle Gray12 => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 24.DeviceValue()
				};

				public static LabelStyle Gray12Bold => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 24.DeviceValue(),
					Font = FontType.Bold
				};

				public static LabelStyle Gray13Light => new LabelStyle
				{
					Text = Colors.Text.Gray127,
					FontSize = 26.DeviceValue(),
					Font = FontType.Regular
				};

				public static LabelStyle White17 => new LabelStyle
				{
					Text = Colors.Text.White,
					FontSize = 34.DeviceValue()
				};

				public static LabelStyle White24 => new LabelStyle
				{
					Text = Colors.Text.White,
					FontSize = 48.DeviceValue()
				};

				public static LabelStyle EmptyList => new LabelStyle
				{
					Text = AppColors.AdditionalGray,
					FontSize = 44.DeviceValue(),
					Font = FontType.Regular
				};
			}

			/// <summary>
			/// The type spelling is used as it stands. The first two styles have identical settings
			/// but are separate properties.
			/// </summary>
			public static class AvalabilityStyles
			{
				public static LabelStyle AddAvalabilityDayStyle => new LabelStyle()
				{
					Text = AppColors.Black,
					FontSize = 34.DeviceValue(),
					Font = FontType.Italic
				};

				public static LabelStyle AvalabilityTypeStyle => new LabelStyle()
				{
					Text = AppColors.Black,
					FontSize = 34.DeviceValue(),
					Font = FontType.Italic
				};

				public static LabelStyle AvalabilityTypeRowStyle => new LabelStyle()
				{
					Text = AppColors.Gray,
					FontSize = 30.DeviceValue(),
					Font = FontType.Italic
				};
			}

			public static class EmployeeDetails
			{
				public static LabelStyle EmployeeUserNameStyle => new LabelStyle()
				{
					Text = AppColors.Black,
					FontSize = 40.DeviceValue(),
					Font = FontType.Bold
				};

				/// <summary>
				/// Reaches the same color as AppColors.Black through the longer Colors.AppColors
				/// path.
				/// </summary>
				public static LabelStyle EmployeePrimaryPositionStyle => new LabelStyle()
				{
					Text = Colors.AppColors.Black,
					FontSize = 26.DeviceValue(),
					Font = FontType.Italic
				};

				public static LabelStyle EmployeeOtherPositionStyle => new LabelStyle()
				{
					Text = AppColors.Gray,
					FontSize = 26.DeviceValue(),
					Font = FontType.Italic
				};

				public static LabelStyle HomeLocationStyle => new LabelStyle()
				{
					Text = AppColors.Gray,
					FontSize = 22.DeviceValue(),
					Font = FontType.Italic
				};
			}

			public static class Feedback
			{
				/// <summary>
				/// Same color, size and font as Labels.EmptyList and
				/// MyTime.NoTimeOffRequestsMainLabelStyle, which use AppColors.AdditionalGray or
				/// Gray at size 44.
				/// </summary>
				public static LabelStyle FeedbackIsDisabledStyle => new LabelStyle()
				{
					Text = AppColors.AdditionalGray,
					FontSize = 44.DeviceValue(),
					Font = FontType.Regular
				};

				public static LabelStyle FeedbackInfoStyle => new LabelStyle()
				{
					Text = AppColors.Black,
					FontSize = 30.DeviceValue(),
					Font = FontType.Italic
				};

				public static LabelStyle FeedbackWithValuesDisabledStyle => new LabelStyle()
				{
					Text = AppColors.Black,
					FontSize = 30.DeviceValue(),
					Font = FontType.Italic
				};

				public static LabelStyle GroupLabelStyle => new LabelStyle()
				{
					Text = AppColors.Black,
					FontSize = 34.DeviceValue(),
					Font = FontType.Italic
				};
			}

			public static class ShiftDetails
			{
				public static LabelStyle InfoLabel => new LabelStyle
				{
					Text = AppColors.AdditionalGray,
					FontSize = 24.OnDevice(36),
					Font = FontType.Bold
				};

				public static LabelStyle InfoValue => new LabelStyle
				{
					Text = Color.Black,
					FontSize = 28.OnDevice(42)
				};

				public static LabelStyle InfoLink => new LabelStyle
				{
					Text = AppColors.MainOrange,
					FontSize = 28.OnDevice(42)
				};

				/// <summary>
				/// Both the font size and the height go through OnDevice, so the label height
				/// changes together with the text size.
				/// </summary>
				public static LabelStyle StatusBar => new LabelStyle
				{
					Text = Color.White,
					FontSize = 30.OnDevice(45),
					HeightRequest = 34.OnDevice(51)
				};

				public static LabelStyle FeedBack => new LabelStyle
				{
					FontSize = 30.OnDevice(45),
					Text = Color.Black,
					Font = FontType.Italic
				};
			}

			public static class TimeOffRequestStyles
			{
				/// <summary>
				/// Sets a placeholder color alongside the text color, so it fits an editable
				/// message field as well as a plain label.
				/// </summary>
				public static LabelStyle TimeOffMessageStyle => new LabelStyle
				{
					Text = AppColors.Black,
					Font = FontType.Italic,
					FontSize = 30.DeviceValue(),
					Background = Color.White,
					PlaceHolderColor = Colors.Text.GrayLabel
				};
			}
		}

	}
}
