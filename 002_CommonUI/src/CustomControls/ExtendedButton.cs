/*
 * Extends Button with bindable properties for disabled text color, text alignment, custom corners
 * and border, a long-tap command with its parameter and state, and content, title and image
 * insets, plus a few plain flags. The class itself only stores these values, and none of them
 * changes its behaviour. The only logic is the write-only Style property, which hands a
 * ButtonStyle to the SetStyle extension. AnimateButton sets DisableTextColor and
 * UseCustomDisableTextColor on the instance it wraps.
 */
using Common.Helpers;
using Common.Resources;
using Common.UI.Enums;
using Common.UI.Extensions;
using System.Windows.Input;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class ExtendedButton : Button
    {
        /// <summary>
        /// The Transparent default matches the value AnimateButton uses to mean no disabled color
        /// has been recorded.
        /// </summary>
        public static readonly BindableProperty DisableTextColorProperty = BindingHelper.Create<ExtendedButton, Color>(nameof(DisableTextColor), Color.Transparent);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindingHelper.Create<ExtendedButton, TextAlignment>(nameof(HorizontalTextAlignment), TextAlignment.Center);
        /// <summary>
        /// Nullable, so null means no custom corners were chosen, as distinct from every ViewCorner
        /// value.
        /// </summary>
        public static readonly BindableProperty CustomCornersProperty = BindingHelper.Create<ExtendedButton, ViewCorner?>(nameof(CustomCorners));
        public static readonly BindableProperty CustomCornerRadiusProperty = BindingHelper.Create<ExtendedButton, double>(nameof(CustomCornerRadius));
        /// <summary>
        /// Null likewise means no custom border color; the width defaults to zero.
        /// </summary>
        public static readonly BindableProperty CustomBorderColorProperty = BindingHelper.Create<ExtendedButton, Color?>(nameof(CustomBorderColor));
        public static readonly BindableProperty CustomBorderWidthProperty = BindingHelper.Create<ExtendedButton, double>(nameof(CustomBorderWidth));
        public static readonly BindableProperty ShouldReverseSubviewsProperty = BindingHelper.Create<ExtendedButton, bool>(nameof(ShouldReverseSubviews));
        public static readonly BindableProperty LongTapCommandProperty = BindingHelper.Create<ExtendedButton, ICommand>(nameof(LongTapCommand));
        public static readonly BindableProperty LongTapCommandParameterProperty = BindingHelper.Create<ExtendedButton, object>(nameof(LongTapCommandParameter));
        /// <summary>
        /// Starts at Began; because it is bindable, changes to it can be observed through bindings.
        /// </summary>
        public static readonly BindableProperty LongTapStateProperty = BindingHelper.Create<ExtendedButton, LongTapState>(nameof(LongTapState), LongTapState.Began);
        /// <summary>
        /// All three insets default to zero on every side.
        /// </summary>
        public static readonly BindableProperty ContentInsetsProperty = BindingHelper.Create<ExtendedButton, Thickness>(nameof(ContentInsets), new Thickness(0));
        public static readonly BindableProperty TitleInsetsProperty = BindingHelper.Create<ExtendedButton, Thickness>(nameof(TitleInsets), new Thickness(0));
        public static readonly BindableProperty ImageInsetsProperty = BindingHelper.Create<ExtendedButton, Thickness>(nameof(ImageInsets), new Thickness(0));

        /// <summary>
        /// Sets style for the button
        /// </summary>
        public AppResources.ButtonStyle Style { set => this.SetStyle(value); }
        
        /// <summary>
        /// This flag, IncludeFontPadding and UseImageLikeText are plain properties: not bindable,
        /// they raise no change notification and cannot be binding targets.
        /// </summary>
        public bool UseCustomDisableTextColor { get; set; }

        /// <summary>
        /// Title color in Disabled state.
        /// </summary>
        public Color DisableTextColor
        {
            get => (Color)GetValue(DisableTextColorProperty);
            set => SetValue(DisableTextColorProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public ViewCorner? CustomCorners
        {
            get => (ViewCorner?)GetValue(CustomCornersProperty);
            set => SetValue(CustomCornersProperty, value);
        }

        public double CustomCornerRadius
        {
            get => (double)GetValue(CustomCornerRadiusProperty);
            set => SetValue(CustomCornerRadiusProperty, value);
        }

        public Color? CustomBorderColor
        {
            get => (Color?)GetValue(CustomBorderColorProperty);
            set => SetValue(CustomBorderColorProperty, value);
        }

        public double CustomBorderWidth
        {
            get => (double)GetValue(CustomBorderWidthProperty);
            set => SetValue(CustomBorderWidthProperty, value);
        }

        public bool ShouldReverseSubviews
        {
            get => (bool)GetValue(ShouldReverseSubviewsProperty);
            set => SetValue(ShouldReverseSubviewsProperty, value);
        }

        /// <summary>
        /// Sets Long Tap command
        /// </summary>
        public ICommand LongTapCommand
        {
            get => (ICommand)GetValue(LongTapCommandProperty);
            set => SetValue(LongTapCommandProperty, value);
        }

        /// <summary>
        /// Sets long-tap command's parameter.
        /// </summary>
        public object LongTapCommandParameter
        {
            // Typed as object, so any value can be passed and no cast is applied.
            get => GetValue(LongTapCommandParameterProperty);
            set => SetValue(LongTapCommandParameterProperty, value);
        }
        
        public LongTapState LongTapState
        {
            get => (LongTapState)GetValue(LongTapStateProperty);
            set => SetValue(LongTapStateProperty, value);
        }

        public bool IncludeFontPadding { set; get; }

        public Thickness ContentInsets
        {
            get => (Thickness)GetValue(ContentInsetsProperty);
            set => SetValue(ContentInsetsProperty, value);
        }

        public Thickness TitleInsets
        {
            get => (Thickness)GetValue(TitleInsetsProperty);
            set => SetValue(TitleInsetsProperty, value);
        }

        public Thickness ImageInsets
        {
            get => (Thickness)GetValue(ImageInsetsProperty);
            set => SetValue(ImageInsetsProperty, value);
        }

        public bool UseImageLikeText { set; get; }

        /// <summary>
        /// Sets both flags to false, which is already their default.
        /// </summary>
        public ExtendedButton()
        {
            UseCustomDisableTextColor = false;
            UseImageLikeText = false;
        }
    }
}
