/*
 * Defines the app's shared look: a tree of style classes, a color palette, layout sizes, and a set
 * of ready-made style instances. Each style class sets values in its constructor, and C# runs base
 * constructors first, so each level only overwrites what differs from its parent (DefaultStyle,
 * then ButtonStyle or LabelStyle, then the specific style). Styles builds one shared instance of
 * each style in field order. Some of those instances are cloned from earlier fields through copy
 * constructors, and some are adjusted by object initializers that run after the constructor. Sizes
 * come from DeviceExtensions helpers and colors from Colors, and each is read at the moment a
 * style object is built.
 */
using Common.Infrastructure.Extensions;
using Common.Resources.Multilingual;
using Xamarin.Forms;

namespace Common.Resources
{
    public static class AppResources
    {
        #region Enums

        /// <summary>
        /// Font choice carried by every style's Font property. DefaultStyle starts each style at
        /// Regular, and subclasses or initializers switch it to Light or Bold.
        /// </summary>
        public enum FontType
        {
            Light,
            Regular,
            Italic,
            Bold,
            CondensedBold
        }

        #endregion

        #region Classes

        /// <summary>
        /// Root of every style class below. It holds colors, font, size, image path and size
        /// requests, and subclasses adjust these in their own constructors.
        /// </summary>
        public class DefaultStyle
        {
            #region Properties

            public Color Background { get; set; }

            public Color Text { get; set; }

            public Color BorderColor { get; set; }

            public FontType Font { get; set; }

            public float FontSize { get; set; }

            public string ImagePath { get; set; }

            public double HeightRequest { get; set; }

            public double WidthRequest { get; set; }

            #endregion

            #region Constructors

            /// <summary>
            /// Starting values for every derived style: transparent text, background and border,
            /// Regular font, and an empty image path. HeightRequest and WidthRequest stay 0 unless
            /// a subclass sets them. This body runs before any derived constructor body, so a
            /// subclass only needs to write the values it changes.
            /// </summary>
            public DefaultStyle()
            {
                Text = Color.Transparent;
                Font = FontType.Regular;
                // FontSize is a float while OnDevice<int> returns an int, so the result converts
                // implicitly. Every later FontSize assignment in this file works the same way.
                FontSize = DeviceExtensions.OnDevice<int>(24, 30);
                Background = Color.Transparent;
                BorderColor = Color.Transparent;
                ImagePath = string.Empty;
            }

            /// <summary>
            /// Copies all eight DefaultStyle properties. The LabelStyle, ButtonStyle and
            /// SearchBarStyle copy constructors call this first and then copy their own extras. The
            /// argument must not be null, because its properties are read directly.
            /// </summary>
            public DefaultStyle(DefaultStyle style)
            {
                Background = style.Background;
                BorderColor = style.BorderColor;
                Font = style.Font;
                FontSize = style.FontSize;
                Text = style.Text;
                HeightRequest = style.HeightRequest;
                WidthRequest = style.WidthRequest;
                ImagePath = style.ImagePath;
            }

            #endregion
        }

        public class ButtonStyle : DefaultStyle
        {
            #region Properties

            public double BorderWidth { get; set; }

            public int CornerRadius { get; set; }

            #endregion

            #region Constructors

            /// <summary>
            /// BorderWidth and CornerRadius start at -1. No constructor or Styles initializer in
            /// this file changes them, so every button style built here keeps -1 for both unless a
            /// caller assigns them.
            /// </summary>
            public ButtonStyle() : base()
            {
                BorderWidth = -1;
                CornerRadius = -1;
            }

            public ButtonStyle(ButtonStyle style) : base(style)
            {
                BorderWidth = style.BorderWidth;
                CornerRadius = style.CornerRadius;
            }

            #endregion
        }

        public class LogoutButtonStyle : ButtonStyle
        {
            #region Constructors

            /// <summary>
            /// The implicit base() call gives the ButtonStyle defaults first, including -1 for
            /// border width and corner radius. The first of the three OnPlatform arguments is
            /// "Master/" and the other two are empty, so ImagePath ends up as either
            /// "Master/logout_icon" or "logout_icon".
            /// </summary>
            public LogoutButtonStyle()
            {
                Text = Color.White;
                FontSize = DeviceExtensions.OnDevice<int>(26, 36);
                ImagePath = $"{DeviceExtensions.OnPlatform("Master/", string.Empty, string.Empty)}logout_icon";
            }

            #endregion
        }

        public class LoginButtonStyle : ButtonStyle
        {
            #region Constructors

            /// <summary>
            /// Reads Colors.AppMainColor at construction time. Color is a struct, so a later change
            /// to AppMainColor does not reach an instance that is already built, such as
            /// Styles.LoginButton or Styles.HostNameButton.
            /// </summary>
            public LoginButtonStyle()
            {
                Background = Colors.AppMainColor;
                Text = Color.White;
                BorderColor = Colors.LoginButtonBorder;

                Font = FontType.Bold;
                FontSize = DeviceExtensions.OnDevice<int>(38, 44);
                HeightRequest = DeviceExtensions.OnDevice<int>(40, 54);
            }

            #endregion
        }

        public class HostNameButtonStyle : LoginButtonStyle
        {
            #region Constructors

            public HostNameButtonStyle()
            {
                // All operands are int, so the division truncates before the result widens to
                // double. With 278 and 14: (278 - 42 - 20) / 2 = 108. With 355 and 16: (355 - 48 -
                // 20) / 2 = 287 / 2 = 143. Constants is initialized on first access, so these
                // values exist by the time this runs.
                WidthRequest = (Constants.LoginFormWidth - 3 * Constants.LoginFormHorizontalPadding - 20) / 2;
            }

            #endregion
        }

        public class CancelButtonStyle : HostNameButtonStyle
        {
            #region Constructors

            /// <summary>
            /// Keeps everything from the login and host-name chain (bold font, white text, border
            /// color, height and the computed width) and only replaces the background. As a result,
            /// it does not carry AppMainColor.
            /// </summary>
            public CancelButtonStyle()
            {
                Background = Colors.CancelButtonBackground;
            }

            #endregion
        }

        public class LabelStyle : DefaultStyle
        {
            #region Properties

            public Color PlaceHolderColor { get; set; }

            #endregion

            #region Constructors

            public LabelStyle() : base()
            {
            }

            /// <summary>
            /// Lets Styles clone any LabelStyle subclass, such as UsernameLabelStyle, into a plain
            /// LabelStyle. The subclass type is lost, but all DefaultStyle values and
            /// PlaceHolderColor carry over.
            /// </summary>
            public LabelStyle(LabelStyle style) : base(style)
            {
                PlaceHolderColor = style.PlaceHolderColor;
            }

            #endregion
        }

        /// <summary>
        /// Adds DisableTextColor, which no constructor here assigns, so it keeps the struct's
        /// default value until a caller sets it.
        /// </summary>
        public class PickerStyle : DefaultStyle
        {
            #region Properties

            public Color DisableTextColor { get; set; }

            #endregion

            public PickerStyle() : base()
            {
            }
        }

        public class LoadingIndicatorLabelStyle : LabelStyle
        {
            #region Constructors

            public LoadingIndicatorLabelStyle() : base()
            {
                Text = Color.White;
                // The first OnDevice argument is itself chosen by OnPlatform from 30, 30 and 26,
                // so only the third platform case can give 26. The second OnDevice argument is 30
                // in every case.
                FontSize = DeviceExtensions.OnDevice<int>(DeviceExtensions.OnPlatform<int>(30, 30, 26), 30);
            }

            #endregion
        }

        public class PageTitleLabelStyle : LabelStyle
        {
            #region Constructors

            public PageTitleLabelStyle()
            {
                Text = Color.White;

                FontSize = DeviceExtensions.OnDevice<int>(30, 45);
            }

            #endregion
        }

        public class ToastViewStyle : LabelStyle
        {
            #region Properties

            /// <summary>
            /// A float CornerRadius of its own, separate from ButtonStyle's int property. The
            /// constructor leaves it at 0.
            /// </summary>
            public float CornerRadius { get; set; }

            #endregion

            #region Constructors

            public ToastViewStyle()
            {
                FontSize = DeviceExtensions.OnDevice<int>(28, 34);
                Background = Color.FromRgba(0x00, 0x00, 0x00, 0x64);
                Text = Color.White;
            }

            #endregion
        }

        public class LoginHeaderLabelStyle : LabelStyle
        {
            #region Constructors

            public LoginHeaderLabelStyle()
            {
                Font = FontType.Bold;
                Text = Color.Black;
                FontSize = DeviceExtensions.OnDevice<int>(38, 44);
            }

            #endregion
        }

        public class UsernameLabelStyle : LabelStyle
        {
            #region Constructors

            public UsernameLabelStyle()
            {
                Background = Colors.LoginUsernameLabelBackground;
                Text = Colors.LoginUsernameLabelText;
                // PlaceHolderColor reuses the remember-label text color from Colors.
                PlaceHolderColor = Colors.LoginRememberLabelText;
                BorderColor = Colors.UsernameLabelBorder;

                FontSize = DeviceExtensions.OnDevice<int>(26, 32);
                HeightRequest = DeviceExtensions.OnDevice<int>(40, 46);
            }

            #endregion
        }

        /// <summary>
        /// C# allows this class to be declared before its base. PasswordErrorLabelStyle's
        /// constructor has already set FontSize when this body runs, so HeightRequest copies the
        /// value OnDevice gave for (16, 24), widened from float to double.
        /// </summary>
        public class UsernameErrorLabelStyle : PasswordErrorLabelStyle
        {
            #region Constructors

            public UsernameErrorLabelStyle()
            {
                HeightRequest = FontSize;
            }

            #endregion
        }

        public class PasswordErrorLabelStyle : LabelStyle
        {
            #region Constructors

            public PasswordErrorLabelStyle()
            {
                Text = Color.Red;
                FontSize = DeviceExtensions.OnDevice<int>(16, 24);
            }

            #endregion
        }

        public class RememberLabelStyle : LabelStyle
        {
            #region Constructors

            public RememberLabelStyle()
            {
                Text = Colors.LoginRememberLabelText;
                FontSize = DeviceExtensions.OnDevice<int>(26, 28);
            }

            #endregion
        }

        public class FooterLabelStyle : LabelStyle
        {
            #region Constructors

            public FooterLabelStyle()
            {
                Text = Colors.LoginSignatureText;
                FontSize = DeviceExtensions.OnDevice<int>(16, 24);
            }

            #endregion
        }

        public class LocationPageTitleLabelStyle : PageTitleLabelStyle
        {
            #region Constructors

            public LocationPageTitleLabelStyle()
            {
                // PageTitleLabelStyle has already set white text and OnDevice(30, 45). This body
                // replaces only the size, with OnDevice(38, 44).
                FontSize = DeviceExtensions.OnDevice<int>(38, 44);
            }

            #endregion
        }

        public class NoResultFoundLabelStyle : LabelStyle
        {
            #region Constructors

            public NoResultFoundLabelStyle()
            {
                Text = Color.White;
                Font = FontType.Light;
                FontSize = DeviceExtensions.OnDevice<int>(26, 36);
            }

            #endregion
        }

        public class SelectItemLabelStyle : LabelStyle
        {
            #region Constructors

            public SelectItemLabelStyle()
            {
                Text = Color.White;
                Font = FontType.Light;
                FontSize = DeviceExtensions.OnDevice<int>(26, 40);
            }

            #endregion
        }

        /// <summary>
        /// Placeholder is read from CommonLabels.Search each time an instance is built. Margin
        /// keeps the default Thickness and CornerRadius stays 0 unless set.
        /// </summary>
        public class SearchBarStyle : LabelStyle
        {
            #region Properties

            public string Placeholder { get; set; }

            public Color LayoutBackground { get; set; }

            public Color CancelButton { get; set; }

            public int CornerRadius { get; set; }

            public Thickness Margin { get; set; }

            #endregion

            #region Constructors

            public SearchBarStyle() : base()
            {
                Text = Color.White;
                Placeholder = CommonLabels.Search;
                Background = Colors.SearchBarBackground;
                LayoutBackground = Colors.GradientStartBackground;
                CancelButton = Color.Default;
                Font = FontType.Light;
                FontSize = DeviceExtensions.OnDevice<int>(32, 36);
            }

            /// <summary>
            /// base(style) copies the DefaultStyle and LabelStyle values. This body then copies
            /// Placeholder, LayoutBackground, CancelButton and Margin.
            /// </summary>
            public SearchBarStyle(SearchBarStyle style) : base(style)
            {
                Placeholder = style.Placeholder;
                LayoutBackground = style.LayoutBackground;
                CancelButton = style.CancelButton;
                Margin = style.Margin;
            }

            #endregion
        }

        #endregion

        #region Sub Classes

        /// <summary>
        /// Palette read by the style constructors and Styles initializers. Every field except
        /// ShadowTransparent can be reassigned, but each style stores its own Color copy, so only
        /// styles built after the change see the new value.
        /// </summary>
        public static class Colors
        {
            #region Fields

            public static readonly Color ShadowTransparent = Color.FromRgba(0x51, 0x51, 0x51, 0x78);

            public static Color LightBlueColor = Color.FromRgb(0x00, 0xC8, 0xC8);
            public static Color GradientStartBackground = Color.FromRgb(0x0C, 0x25, 0x3D);
            public static Color GradientEndBackground = Color.FromRgb(0x3C, 0xA2, 0xEB);
            public static Color MasterPageBackground = Color.FromRgb(0x25, 0x52, 0x71);
            public static Color GrayAlphaBackground = Color.FromRgba(0x51, 0x51, 0x51, 0x96);
            public static Color GrayBackground = Color.FromRgb(0xE1, 0xE1, 0xE1);
            public static Color ButtonBackground = Color.FromRgb(0x68, 0x8D, 0xBA);
            public static Color ListViewSeparatorBackground = Color.FromRgb(0x64, 0x7A, 0x91);
            public static Color ListViewSelectionBackground = Color.FromRgb(0x0E, 0x40, 0x5B);
            public static Color LoginFormBackground = Color.FromRgb(0xE7, 0xEA, 0xEC);
            public static Color LoginHeaderBackground = Color.FromRgb(0xA5, 0xAD, 0xAF);
            public static Color LoginUsernameLabelBackground = Color.FromRgb(0xFA, 0xFA, 0xFA);
            public static Color LoginHintBackground = Color.FromRgb(0x59, 0x59, 0x59);
            public static Color CancelButtonBackground = Color.FromRgb(0x99, 0x99, 0x99);
            public static Color SearchBarBackground = Color.FromRgb(0x32, 0x53, 0x70);
            public static Color SelectMenuItemBackground = Color.FromRgb(0x27, 0x89, 0xC6);

            public static Color NavigationButtonText = Color.FromRgb(0x2E, 0x8A, 0xFA);
            public static Color LoginUsernameLabelText = Color.FromRgb(0x57, 0x57, 0x57);
            public static Color LoginRememberLabelText = Color.FromRgb(0x86, 0x86, 0x86);
            public static Color LoginSignatureText = Color.FromRgb(0xDF, 0xE0, 0xE4);
            public static Color MasterLocationNameText = Color.FromRgb(0x03, 0x95, 0xD1);

            public static Color HighlightColorText = Color.FromRgb(0xB4, 0xD7, 0xF0);
            public static Color ReleaseNotesButtonText = Color.FromRgb(0x00, 0xCB, 0xC7);
            public static Color GrayText = Color.FromRgb(0xA0, 0xA0, 0xA0);

            public static Color UsernameLabelBorder = Color.FromRgb(0xEB, 0xEB, 0xEB);
            public static Color LoginButtonBorder = Color.FromRgb(0x64, 0xBD, 0x23);

            public static Color ReleaseNotesIndicator = Color.FromRgb(0x24, 0x52, 0x74);

            #endregion

            #region Properties

            /// <summary>
            /// Nothing in this file assigns it, so it holds default(Color) until code elsewhere
            /// sets it. Styles.LoginButton, HostNameButton, ReleaseNotesButtonStyle and
            /// MasterSelectedLabelStyle copy it when Styles initializes, so it has to be set before
            /// Styles is first used.
            /// </summary>
            public static Color AppMainColor { get; set; }

            #endregion
        }

        /// <summary>
        /// The static fields call OnDevice once, during type initialization, and can be reassigned
        /// later. The expression-bodied properties call OnDevice again on every read.
        /// </summary>
        public static class Constants
        {
            #region Fields

            public static int SpacingBetweenLogoImageAndForm =
                DeviceExtensions.OnDevice<int>(43, 80);

            public static int LoginFormWidth =
                DeviceExtensions.OnDevice<int>(278, 355);

            public static int LoginFormHorizontalPadding =
                DeviceExtensions.OnDevice<int>(14, 16);

            public static int CarouselPageFooterHeight =
                DeviceExtensions.OnDevice<int>(44, 80);

            public const double MaxTemperatureValueInCelsius = 537.77;
            public const double MinTemperatureValueInCelsius = -573.33;

            public const char NumberMaskSymbol = 'X';

            #endregion

            #region Properties

            public static int HorizontalPadding =>
                DeviceExtensions.OnDevice<int>(16, 16);

            public static int NavigationBarHeight =>
                DeviceExtensions.OnDevice<int>(44, 66);

            public static int CellHeight =>
                DeviceExtensions.OnDevice<int>(44, 66);

            public static int HeaderCellHeight =>
                DeviceExtensions.OnDevice<int>(30, 40);

            public static int NoResultFoundPaddingTop =>
                DeviceExtensions.OnDevice<int>(80, 80);

            #endregion
        }

        /// <summary>
        /// Holds one shared instance per style. These are mutable reference types, so changing a
        /// property on, for example, Styles.LoginButton changes it for every reader of that field.
        /// Static fields initialize in textual order, which matters for the copy-constructed fields
        /// below.
        /// </summary>
        public static class Styles
        {
            #region Fields

            public static LoadingIndicatorLabelStyle LoadingIndicatorLabelStyle =
                new LoadingIndicatorLabelStyle();

            /// <summary>
            /// The object initializer runs after the constructor, so Text and FontSize replace the
            /// ButtonStyle defaults, while BorderWidth and CornerRadius stay -1.
            /// </summary>
            public static ButtonStyle NavigationButtonStyle =
                new ButtonStyle
                {
                    Text = Colors.NavigationButtonText,
                    FontSize = DeviceExtensions.OnDevice<int>(32, 40)
                };

            public static PageTitleLabelStyle PageTitleLabelStyle =
                new PageTitleLabelStyle();

            public static ToastViewStyle ToastViewStyle =
                new ToastViewStyle();

            public static ButtonStyle ButtonStyle =
                new ButtonStyle();

            public static ButtonStyle LabelButtonStyle =
                new ButtonStyle
                {
                    Text = Colors.LightBlueColor,
                    FontSize = DeviceExtensions.OnDevice<int>(32, 40)
                };

            public static LoginButtonStyle LoginButton =
                new LoginButtonStyle();

            public static HostNameButtonStyle HostNameButton =
                new HostNameButtonStyle();

            public static CancelButtonStyle CancelButton =
                new CancelButtonStyle();

            public static LogoutButtonStyle LogoutButtonStyle = new LogoutButtonStyle();

            /// <summary>
            /// Text takes the AppMainColor value current when Styles initializes; later changes to
            /// that color do not affect it.
            /// </summary>
            public static ButtonStyle ReleaseNotesButtonStyle =
                new ButtonStyle
                {
                    Text = Colors.AppMainColor,
                    FontSize = DeviceExtensions.OnDevice<int>(32, 40)
                };

            public static LabelStyle LabelStyle =
                new LabelStyle();

            public static LoginHeaderLabelStyle LoginHeaderLabel =
                new LoginHeaderLabelStyle();

            public static UsernameLabelStyle UsernameLabel =
                new UsernameLabelStyle();

            public static UsernameErrorLabelStyle UsernameErrorLabel =
                new UsernameErrorLabelStyle();

            public static PasswordErrorLabelStyle PasswordErrorLabel =
                new PasswordErrorLabelStyle();

            public static RememberLabelStyle RememberLabel =
                new RememberLabelStyle();

            public static FooterLabelStyle FooterLabel =
                new FooterLabelStyle();

            public static LabelStyle HintLabel =
                new LabelStyle
                {
                    Text = Color.White,
                    FontSize = DeviceExtensions.OnDevice<int>(26, 33),
                    Font = FontType.Light
                };

            /// <summary>
            /// Built as a ButtonStyle, so besides the bold black text it also carries BorderWidth
            /// and CornerRadius of -1.
            /// </summary>
            public static ButtonStyle HostNameHeaderLabel =
                new ButtonStyle
                {
                    Font = FontType.Bold,
                    Text = Color.Black,
                    FontSize = DeviceExtensions.OnDevice<int>(38, 44)
                };

            /// <summary>
            /// Must stay below UsernameLabel. Static fields initialize in textual order, and if
            /// UsernameLabel were still null here, the copy constructor would throw when reading
            /// its properties. The copy keeps the username text color, placeholder color, border,
            /// size and height, then clears only the background.
            /// </summary>
            public static LabelStyle HostNameHiddenInputLabel =
                new LabelStyle(UsernameLabel)
                {
                    Background = Color.Transparent
                };

            /// <summary>
            /// Chains from HostNameHiddenInputLabel, so it keeps the transparent background and
            /// username sizing and only switches the text to gray.
            /// </summary>
            public static LabelStyle HostNameInputLabel =
                new LabelStyle(HostNameHiddenInputLabel)
                {
                    Text = Colors.GrayText
                };

            public static LocationPageTitleLabelStyle LocationPageTitleLabel =
                new LocationPageTitleLabelStyle();

            public static NoResultFoundLabelStyle NoResultFoundLabel =
                new NoResultFoundLabelStyle();

            public static SelectItemLabelStyle SelectItemLabel =
                new SelectItemLabelStyle();

            public static LabelStyle MasterLabelStyle =
                new LabelStyle
                {
                    Text = Color.White,
                    Font = FontType.Light,
                    FontSize = DeviceExtensions.OnDevice<int>(30, 45),
                };

            /// <summary>
            /// Copies MasterLabelStyle (white text, Light font, OnDevice(30, 45)), then replaces
            /// the text color with AppMainColor as read at this moment and the font with Bold. The
            /// size is kept.
            /// </summary>
            public static LabelStyle MasterSelectedLabelStyle =
                new LabelStyle(MasterLabelStyle)
                {
                    Text = Colors.AppMainColor,
                    Font = FontType.Bold
                };

            /// <summary>
            /// Keeps MasterLabelStyle's color and font, but takes its size from
            /// DeviceExtensions.DeviceValue(24) instead of OnDevice.
            /// </summary>
            public static LabelStyle MasterLinkStyle =
                new LabelStyle(MasterLabelStyle)
                {
                    FontSize = DeviceExtensions.DeviceValue(24)
                };

            /// <summary>
            /// Keeps MasterLabelStyle's font and size and changes only the text color. Like the two
            /// fields above, it depends on MasterLabelStyle being declared earlier.
            /// </summary>
            public static LabelStyle MasterLocationNameLabelStyle =
                new LabelStyle(MasterLabelStyle)
                {
                    Text = Colors.MasterLocationNameText
                };

            public static LabelStyle MasterBubbleLabelStyle =
                new LabelStyle
                {
                    Text = Color.White,
                    Font = FontType.Bold,
                    FontSize = DeviceExtensions.OnDevice<int>(20, 24)
                };

            public static LabelStyle ReleaseNotesWarning =
                new LabelStyle
                {
                    Text = Color.Black,
                    FontSize = DeviceExtensions.OnDevice<int>(26, 40),
                    Font = FontType.Regular
                };

            public static LabelStyle ReleaseNotesTitle =
                new LabelStyle
                {
                    Text = Color.White,
                    FontSize = DeviceExtensions.OnDevice<int>(30, 45),
                    Font = FontType.Bold
                };

            public static LabelStyle ReleaseNotesDescription =
                new LabelStyle
                {
                    Text = Color.White,
                    FontSize = DeviceExtensions.OnDevice<int>(26, 40),
                    Font = FontType.Light
                };

            /// <summary>
            /// CommonLabels.Search is read once, when this field initializes, and the shared
            /// instance keeps that string as its Placeholder afterwards.
            /// </summary>
            public static SearchBarStyle SearchBar =
                new SearchBarStyle();

            #endregion
        }

        #endregion
    }
}
