/*
 * Slides a one-line label sideways inside a clipped RelativeLayout. Setting Text derives the
 * travel distance and the duration from the text length and copies the text to the label. Setting
 * IsRunning to true starts a main-thread animation that moves the label by up to that distance,
 * committed with a repeat check that returns IsRunning. When a run finishes, the reached offset
 * becomes the new base and the direction flips, so successive runs alternate left and right.
 */
using System;
using Xamarin.Forms;
using Common.Helpers;

namespace Common.UI.CustomControls
{
    public class ScrollableLabel : RelativeLayout
    {
        private const string _animationName = "TranslateTo";
        private const double _startPosition = 0;
        private double _endPosition;
        private uint _animationLength;
        private double _translationX;
        /// <summary>
        /// Starts at -1 so the first run moves the label left; ScrollingFinished flips the sign.
        /// </summary>
        private int _direction = -1;

        public static readonly BindableProperty TextProperty =
            BindingHelper.Create<ScrollableLabel, string>(nameof(Text), string.Empty);

        public static readonly BindableProperty IsRunningProperty =
            BindingHelper.Create<ScrollableLabel, bool>(nameof(IsRunning), false);

        protected ExtendedLabel Label;
        protected Animation ScrollingAnimation;
        
        public ScrollableLabel()
        {
            // Clipping hides the part of the wide label that lies outside the 100 by 20 box.
            IsClippedToBounds = true;
            WidthRequest = 100;
            HeightRequest = 20;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            BackgroundColor = Color.Red;

            Label = new ExtendedLabel
            {
                MaxRowsCount = 1
            };

            // Starts 1000 wide so the text is not squeezed before InsertLabel sets a width derived
            // from the text.
            Children.Add(Label, null, null, widthConstraint: Constraint.Constant(1000));

            _translationX = 0;
        }
        
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public bool IsRunning
        {
            get
            {
                return (bool)GetValue(IsRunningProperty);
            }
            set
            {
                SetValue(IsRunningProperty, value);
            }
        }
        
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextProperty.PropertyName)
            {
                // Six units of travel and 100 ms per character. For example, 20 characters give a
                // travel of 120 and a duration of 2000 ms.
                _endPosition = Text.Length * 6;
                _animationLength = (uint)(Text.Length * 100);
                Label.Text = Text;
            }

            if (propertyName == IsRunningProperty.PropertyName)
            {
                // Only true starts scrolling. Setting false makes the repeat check return false.
                if (IsRunning)
                {
                    RunScrolling();
                }
            }
        }
        
        private void RunScrolling()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InsertLabel();
                ScrollingAnimation = new Animation(Translate, _startPosition, _endPosition);
                // Ticks every 16 ms for _animationLength ms with no easing.
                ScrollingAnimation.Commit(
                    this,
                    _animationName,
                    16,
                    _animationLength,
                    null,
                    ScrollingFinished,
                    () => { return IsRunning; });
            });
        }
        
        private void InsertLabel()
        {
            if (Children.Contains(Label))
            {
                Children.Remove(Label);
            }
            // Re-adding resets the width to the travel plus the visible width, for example 120 +
            // 100 = 220, so the label still covers the box at the far offset.
            Children.Add(Label, widthConstraint: Constraint.Constant(_endPosition + WidthRequest));
        }
        
        private void Translate(double translation)
        {
            // The offset is the base plus a signed step. The first run goes from 0 to -120, and
            // the next goes from -120 back to 0.
            Label.TranslationX = _translationX + _direction * translation;
        }

        private void ScrollingFinished(double translation, bool isFinished)
        {
            _translationX = Label.TranslationX;
            _direction *= -1;
        }
    }
}
