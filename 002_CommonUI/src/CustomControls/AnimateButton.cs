/*
 * Lays out an image and an ExtendedButton in a vertical StackLayout and drives both from four
 * bindable properties. OnPropertyChanged copies Source to the image and Text to the button, and
 * gives Command to both the button and a tap recognizer on the image, so tapping either runs the
 * same command. Setting State picks the button's text colors and enables or disables both tap
 * targets together. For the two animation states it then calls the RunAnimation hook that
 * subclasses override. SetButtonStyle supplies the TextColor that three of the state branches
 * apply, so it needs to be called before State changes.
 */
using Common.Helpers;
using Common.Infrastructure;
using Common.Resources;
using Common.UI.Enums;
using Common.UI.Extensions;
using Core.Extensions;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class AnimateButton : StackLayout
    {
        public static readonly BindableProperty SourceProperty = BindingHelper.Create<AnimateButton, ImageSource>("Source");
        /// <summary>
        /// A default value raises no change, so until State is set to some other value the button
        /// stays enabled and the image keeps the tap recognizer added in the constructor.
        /// </summary>
        public static readonly BindableProperty StateProperty = BindingHelper.Create<AnimateButton, AnimationState>("State", AnimationState.Disabled);
        public static readonly BindableProperty TextProperty = BindingHelper.Create<AnimateButton, string>("Text", string.Empty);
        public static readonly BindableProperty CommandProperty = BindingHelper.Create<AnimateButton, ThreadSafeCommand>("Command");

        /// <summary>
        /// Exposed to subclasses so an overridden RunAnimation can animate the image and the
        /// button.
        /// </summary>
        protected readonly Image Image;
        protected readonly ExtendedButton Button;
        /// <summary>
        /// One instance is kept so it can be detached and reattached as State changes; its Command
        /// mirrors the Command property.
        /// </summary>
        private readonly TapGestureRecognizer _imageTapGestureRecognizer;

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public new AnimationState State
        {
            get => (AnimationState)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public ThreadSafeCommand Command
        {
            get => (ThreadSafeCommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Text color for EnabledPart and AnimationPart; a plain property, so a change takes effect
        /// only at the next State change.
        /// </summary>
        public Color PartTextColor { get; set; }

        /// <summary>
        /// Text color for the other three states, taken from the style passed to SetButtonStyle.
        /// </summary>
        protected Color TextColor { get; set; }
        
        /// <summary>
        /// Transparent marks that no disabled color has been recorded yet.
        /// </summary>
        private Color _initDisableTextColor = Color.Transparent;

        public bool UseCustomDisableTextColor
        {
            get => Button.UseCustomDisableTextColor;
            set => Button.UseCustomDisableTextColor = value;
        }

        /// <summary>
        /// Only the first non-transparent value is kept in _initDisableTextColor, for example Gray
        /// then Black keeps Gray. State changes write Button.DisableTextColor directly and never
        /// overwrite the recorded color.
        /// </summary>
        public Color DisableTextColor
        {
            set
            {
                Button.DisableTextColor = value;
                if(_initDisableTextColor== Color.Transparent) 
                    _initDisableTextColor = value;
            }
            get => Button.DisableTextColor;
        }

        /// <summary>
        /// The text goes straight onto the inner button, so the Text property still reads its empty
        /// default; setting Text later replaces the button text.
        /// </summary>
        public AnimateButton(int imageSize, string text)
        {
            _imageTapGestureRecognizer = new TapGestureRecognizer();
            Image = new Image
            {
                WidthRequest = imageSize,
                HeightRequest = imageSize,
                GestureRecognizers = { _imageTapGestureRecognizer }
            };
            Button = new ExtendedButton
            {
                Text = text
            };
            Children.Add(Image);
            Children.Add(Button);
        }

        public void SetButtonStyle(AppResources.ButtonStyle buttonStyle)
        {
            Button.SetStyle(buttonStyle);
            TextColor = buttonStyle.Text;
        }

        /// <summary>
        /// Each branch forwards one changed property to the child views; names not matched here,
        /// including DisableTextColor, only reach the base handler.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
            {
                Image.Source = Source;
            }

            if (propertyName == TextProperty.PropertyName)
            {
                Button.Text = Text;
            }

            if (propertyName == CommandProperty.PropertyName)
            {
                Button.Command = Command;
                _imageTapGestureRecognizer.Command = Command;
            }

            if (propertyName == IsVisibleProperty.PropertyName)
            {
                Button.IsVisible = Image.IsVisible = IsVisible;
            }

            if (propertyName == StateProperty.PropertyName)
            {
                // Both enabled states enable the button and attach the image tap, and both
                // animation states detach them before RunAnimation, so taps cannot run Command
                // mid-animation. Outside Disabled the disabled color equals the text color, so a
                // disabled button keeps its look.
                switch (State)
                {
                    case AnimationState.EnabledAll:
                        Button.TextColor = TextColor;
                        Button.DisableTextColor = TextColor;
                        ChangeEnabledState(true);
                        break;
                    case AnimationState.AnimationAll:
                        Button.TextColor = TextColor;
                        Button.DisableTextColor = TextColor;
                        ChangeEnabledState(false);
                        RunAnimation();
                        break;
                    case AnimationState.EnabledPart:
                        Button.TextColor = PartTextColor;
                        Button.DisableTextColor = PartTextColor;
                        ChangeEnabledState(true);
                        break;
                    case AnimationState.AnimationPart:
                        Button.TextColor = PartTextColor;
                        Button.DisableTextColor = PartTextColor;
                        ChangeEnabledState(false);
                        RunAnimation();
                        break;
                    case AnimationState.Disabled:
                        Button.TextColor = TextColor;
                        // Restores the first disabled color recorded by the DisableTextColor
                        // setter, or Transparent if none was set.
                        Button.DisableTextColor = _initDisableTextColor;
                        ChangeEnabledState(false);
                        break;
                }

                // Tells bindings that DisableTextColor changed, because the switch wrote it on the
                // inner button without going through this property.
                OnPropertyChanged(nameof(DisableTextColor));
            }
        }

        /// <summary>
        /// Empty hook called after both tap targets are disabled in the animation states.
        /// </summary>
        protected virtual void RunAnimation()
        {
        }
        
        /// <summary>
        /// AddIfMissing stops a second copy of the recognizer being added when one enabled state
        /// follows another, such as EnabledAll then EnabledPart.
        /// </summary>
        private void ChangeEnabledState(bool isEnabled)
        {
            Button.IsEnabled = isEnabled;
            if (isEnabled)
            {
                Image.GestureRecognizers.AddIfMissing(_imageTapGestureRecognizer);
            }
            else
            {
                Image.GestureRecognizers.Remove(_imageTapGestureRecognizer);
            }
        }
    }
}
