/*
 * Extends Entry with many bindable settings and filters every text change through an emoji check
 * and an optional validator. Each edit is compared with the last accepted text held in
 * _oldValidText. Rejected input is reverted by writing that text back, and accepted input becomes
 * the new reference. Writing Text from inside the change handler runs the handler again, so the
 * inequality guard is what keeps reverts from looping. Apart from Text, Keyboard, Validator,
 * CustomSeparator and IsEmojiAvailable, no property declared or inherited here is read within this
 * class.
 */
using System;
using System.Windows.Input;
using Common.Helpers;
using Common.Resources;
using Common.UI.Validators;
using Core.Extensions;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
  public class ExtendedEntry : Entry
  {
    /// <summary>
    /// Each field registers a bindable property through BindingHelper.Create with the owner type,
    /// value type, property name and default. The matching CLR property below only forwards to
    /// GetValue and SetValue.
    /// </summary>
    public static readonly BindableProperty FontProperty = BindingHelper.Create<ExtendedEntry, Font>(nameof(Font), default(Font));
    public static readonly BindableProperty XAlignProperty = BindingHelper.Create<ExtendedEntry, TextAlignment>(nameof(XAlign), TextAlignment.Start);
    public static readonly BindableProperty YAlignProperty = BindingHelper.Create<ExtendedEntry, TextAlignment>(nameof(YAlign), TextAlignment.Center);
    public static readonly BindableProperty HasBorderProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(HasBorder), true);
    public static readonly BindableProperty BorderWidthProperty = BindingHelper.Create<ExtendedEntry, double>(nameof(BorderWidth), 0);
    public static readonly BindableProperty BorderCornerRadiusProperty = BindingHelper.Create<ExtendedEntry, double>(nameof(BorderCornerRadius), default(double));
    public static readonly BindableProperty BorderColorProperty = BindingHelper.Create<ExtendedEntry, Color>(nameof(BorderColor), Color.Default);
    public static readonly BindableProperty ImageSourceProperty = BindingHelper.Create<ExtendedEntry, object>(nameof(ImageSource), null);
    public static readonly BindableProperty IsShowCancelButtonProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(IsShowCancelButton), false);
    public static readonly BindableProperty HasCustomCancelButtonImageProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(HasCustomCancelButtonImage), false);
    public static readonly BindableProperty CloseKeyboardCommandProperty = BindingHelper.Create<ExtendedEntry, ICommand>(nameof(CloseKeyboardCommand), null);
    public static readonly BindableProperty PaddingProperty = BindingHelper.Create<ExtendedEntry, Thickness>(nameof(Padding), default(Thickness));
    public static readonly BindableProperty UseCustomPaddingProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(UseCustomPadding), false);
    public static readonly BindableProperty UseAndroidCustomShapeProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(UseAndroidCustomShape), false);
    public static readonly BindableProperty AndroidShapeColorProperty = BindingHelper.Create<ExtendedEntry, Color>(nameof(AndroidShapeColor), Color.Transparent);
    public static readonly BindableProperty IsInvalidInputProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(IsInvalidInput), false);
    public static readonly BindableProperty HasCustomKeyboardProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(HasCustomKeyboard), false);
    public static readonly BindableProperty SymbolEnteredProperty = BindingHelper.Create<ExtendedEntry, string>(nameof(SymbolEntered), null);
    /// <summary>
    /// Typed Color? with a null default, so the property holds no color until one is assigned.
    /// </summary>
    public static readonly BindableProperty DisabledBackgroudColorProperty = BindingHelper.Create<ExtendedEntry, Color?>(nameof(DisabledBackgroundColor), null);
    public static readonly BindableProperty DisableTextColorProperty = BindingHelper.Create<ExtendedEntry, Color>(nameof(DisableTextColor), Color.Black);
    public static readonly BindableProperty ValidatorProperty = BindingHelper.Create<ExtendedEntry, EntryInputValidator>(nameof(Validator), null);
    public static readonly BindableProperty IsSelectedTextProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(IsSelectedText), false);
    public static readonly BindableProperty MaskProperty = BindingHelper.Create<ExtendedEntry, string>(nameof(Mask), null);
    public static readonly BindableProperty EllipsizePaceholderProperty = BindingHelper.Create<ExtendedEntry, bool>(nameof(EllispsizePlaceholder), false);
    /// <summary>
    /// The last text that passed the checks, and the value reverts restore. It starts as null, so
    /// the first Text change always differs from it and is checked.
    /// </summary>
    string _oldValidText;

    public Action OnTextFieldBeginEditing{ get; set; }
    public bool IsPasteActionDisabled { get; set; }

    public ImageSource ImageSource
    {
      get => (ImageSource) GetValue(ImageSourceProperty);
      set => SetValue(ImageSourceProperty, value);
    }

    public Font Font
    {
      get => (Font) GetValue(FontProperty);
      set => SetValue(FontProperty, value);
    }

    public TextAlignment XAlign
    {
      get => (TextAlignment) GetValue(XAlignProperty);
      set => SetValue(XAlignProperty, value);
    }

    public TextAlignment YAlign
    {
      get => (TextAlignment) GetValue(YAlignProperty);
      set => SetValue(YAlignProperty, value);
    }

    public bool HasBorder
    {
      get => (bool) GetValue(HasBorderProperty);
      set => SetValue(HasBorderProperty, value);
    }

    public double BorderWidth
    {
      get => (double) GetValue(BorderWidthProperty);
      set => SetValue(BorderWidthProperty, value);
    }

    public double BorderCornerRadius
    {
      get => (double) GetValue(BorderCornerRadiusProperty);
      set => SetValue(BorderCornerRadiusProperty, value);
    }

    public Color BorderColor
    {
      get => (Color) GetValue(BorderColorProperty);
      set => SetValue(BorderColorProperty, value);
    }

    public bool IsShowCancelButton
    {
      get => (bool) GetValue(IsShowCancelButtonProperty);
      set => SetValue(IsShowCancelButtonProperty, value);
    }

    public bool HasCustomCancelButtonImage
    {
      get => (bool) GetValue(HasCustomCancelButtonImageProperty);
      set => SetValue(HasCustomCancelButtonImageProperty, value);
    }

    public ICommand CloseKeyboardCommand
    {
      get => (ICommand) GetValue(CloseKeyboardCommandProperty);
      set => SetValue(CloseKeyboardCommandProperty, value);
    }

    public Thickness Padding
    {
      get => (Thickness) GetValue(PaddingProperty);
      set => SetValue(PaddingProperty, value);
    }

    public bool UseCustomPadding
    {
      get => (bool) GetValue(UseCustomPaddingProperty);
      set => SetValue(UseCustomPaddingProperty, value);
    }

    public bool UseAndroidCustomShape
    {
      get => (bool) GetValue(UseAndroidCustomShapeProperty);
      set => SetValue(UseAndroidCustomShapeProperty, value);
    }

    public Color AndroidShapeColor
    {
      get => (Color) GetValue(AndroidShapeColorProperty);
      set => SetValue(AndroidShapeColorProperty, value);
    }
    
    public bool IsInvalidInput
    {
      get => (bool)GetValue(IsInvalidInputProperty);
      set => SetValue(IsInvalidInputProperty, value);
    }
    
    public bool HasCustomKeyboard
    {
      get => (bool) GetValue(HasCustomKeyboardProperty);
      set => SetValue(HasCustomKeyboardProperty, value);
    }
    
    public string SymbolEntered
    {
      get => (string) GetValue(SymbolEnteredProperty);
      set => SetValue(SymbolEnteredProperty, value);
    }
    
    public Color? DisabledBackgroundColor
    {
      get => (Color?) GetValue(DisabledBackgroudColorProperty);
      set => SetValue(DisabledBackgroudColorProperty, value);
    }

    public Color DisableTextColor
    {
      get => (Color) GetValue(DisableTextColorProperty);
      set => SetValue(DisableTextColorProperty, value);
    }

    public EntryInputValidator Validator
    {
      get => (EntryInputValidator) GetValue(ValidatorProperty);
      set => SetValue(ValidatorProperty, value);
    }

    public bool IsSelectedText
    {
      get => (bool)GetValue(IsSelectedTextProperty);
      set => SetValue(IsSelectedTextProperty, value);
    }

    public string Mask
    {
      get => (string) GetValue(MaskProperty);
      set => SetValue(MaskProperty, value);
    }

    public bool EllispsizePlaceholder
    {
      get => (bool) GetValue(EllipsizePaceholderProperty);
      set => SetValue(EllipsizePaceholderProperty, value);
    }
    
    /// <summary>
    /// A plain CLR property, not bindable. When it is non-empty and the keyboard is numeric, it
    /// drives separator replacement in OnPropertyChanged.
    /// </summary>
    public string CustomSeparator { get; set; }

    public ExtendedEntry()
    {
      // Emoji are rejected unless a caller sets IsEmojiAvailable to true after construction.
      IsEmojiAvailable = false;
    }

    /// <summary>
    /// Chains to the parameterless constructor, so IsEmojiAvailable is set before the image and
    /// placeholder. The placeholder defaults to an empty string.
    /// </summary>
    public ExtendedEntry(ImageSource imageSource, string placeholder = "")
      : this()
    {
      ImageSource = imageSource;
      Placeholder = placeholder;
    }

    /// <summary>
    /// Read on each text change. When false, any text for which HasEmoji reports true is rejected.
    /// </summary>
    public bool IsEmojiAvailable { get; set; }

    protected override void OnPropertyChanged(string propertyName = null)
    {
      base.OnPropertyChanged(propertyName);

      // Only Text changes that differ from the last accepted value are checked. When a revert
      // writes _oldValidText back, the nested call fails this test and does nothing.
      if (propertyName == TextProperty.PropertyName && Text != _oldValidText)
      {
        if (!IsEmojiAvailable)
        {
          // Example: the accepted text is "ab" and an emoji is typed after it, so Text is set back
          // to "ab" and the method returns without touching _oldValidText.
          if (Text.HasEmoji())
          {
            Text = _oldValidText;
            return;
          }
        }
        if (Validator != null)
        { 
          // The validator sees the whole new text, not only the character just entered.
          if (Validator.Validate(Text))
          {
            // Replacement needs all of the following: valid text, a numeric keyboard, a non-empty
            // CustomSeparator, and NeedReplaceDecimalSeparator reporting that the text needs it.
            if (!string.IsNullOrEmpty(CustomSeparator) && Keyboard == Keyboard.Numeric && EntryInputValidator.NeedReplaceDecimalSeparator(Text,CustomSeparator))
            {
              // This assignment re-enters the handler, so the replaced text goes through the emoji
              // and validator checks again. The outer call then stores whatever Text holds
              // afterwards.
              Text = EntryInputValidator.ReplaceSeparator(Text,CustomSeparator);
            }
          }
          else
          {
            // Rejected input restores the last accepted text and returns, leaving _oldValidText
            // unchanged. Example: with a validator that accepts only digits, typing "x" after "12"
            // gives "12x", which is rejected and reverted to "12".
            Text = _oldValidText;
            return;
          }
        }

        // Reached only when no check rejected the text. Without a validator and with emoji
        // allowed, every change is accepted here.
        _oldValidText = Text;
      }
    }
  }
}
