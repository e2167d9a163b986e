/*
 * A text entry with a caption and an error message, all driven by a TextInputViewModel. The three
 * controls share one grid cell, with the entry added last, and the caption and error text are
 * shown only while the view model's visibility flags are set. When the entry loses focus the view
 * model validates and then records the lost focus. Focus and Unfocus let a page move keyboard
 * focus in code.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Resources;
using NordaTia.ViewModels.Shared;
using Xamarin.Forms;

namespace NordaTia.Views.Shared
{
    public class TextInputView : BaseView<TextInputViewModel>
    {
        public readonly int TopPadding = 6.OnDevice(9);

        /// <summary>
        /// Created with the object rather than in Initialize, so callers can reach it through this
        /// property as soon as the view exists.
        /// </summary>
        public ExtendedEntry InputEntry { get; } = new ExtendedEntry
        {
            Margin = new Thickness(Common.Resources.AppResources.Constants.HorizontalPadding, 0),
            VerticalOptions = LayoutOptions.Center,
            HasBorder = false
        };

        private ExtendedLabel _errorLabel;
        private ExtendedLabel _label;

        public override void Initialize()
        {
            base.Initialize();
            _errorLabel = new ExtendedLabel { Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding }, IsVisible = false };
            _label = new ExtendedLabel { Margin = new Thickness { Left = Common.Resources.AppResources.Constants.HorizontalPadding }, IsVisible = false };
		}

        public override void BuildLayout()
        {
            base.BuildLayout();

            Content = new Grid
            {
                Padding = new Thickness { Top = TopPadding },
			    Children = { { _errorLabel, 0, 0 }, { _label, 0, 0 }, { InputEntry, 0, 0 } }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();
		    InputEntry.SetStyle(AppResources.Styles.MyProfile.ValueEntry);
		    _label.SetStyle(AppResources.Styles.MyProfile.SmallNameLabel);
		    _errorLabel.SetStyle(AppResources.Styles.MyProfile.ErrorLabel);
		}

        public override void AddBindings()
        {
            base.AddBindings();
            _label.SetBinding(Label.TextProperty, nameof(ViewModel.LabelText));
            _label.SetBinding(IsVisibleProperty, nameof(ViewModel.IsLabelVisible));

            _errorLabel.SetBinding(Label.TextProperty, nameof(ViewModel.ErrorText));
            _errorLabel.SetBinding(IsVisibleProperty, nameof(ViewModel.IsErrorVisible));

            InputEntry.SetBinding(Entry.TextProperty, nameof(ViewModel.Text));
            InputEntry.SetBinding(Entry.PlaceholderProperty, nameof(ViewModel.Placeholder));
            InputEntry.SetBinding(InputView.MaxLengthProperty, nameof(ViewModel.MaxLength));

            InputEntry.Unfocused += EntryUnfocusedHandler;
        }

        public override void RemoveBindings()
        {
		    _errorLabel.RemoveBinding(IsVisibleProperty);
		    _errorLabel.RemoveBinding(Label.TextProperty);
		    _label.RemoveBinding(IsVisibleProperty);
		    _label.RemoveBinding(Label.TextProperty);
		    InputEntry.RemoveBinding(Entry.TextProperty);
		    InputEntry.RemoveBinding(Entry.PlaceholderProperty);
		    InputEntry.RemoveBinding(InputView.MaxLengthProperty);

            InputEntry.Unfocused -= EntryUnfocusedHandler;

            base.RemoveBindings();
        }

        public void Focus()
        {
            InputEntry.Focus();
            // Moves the cursor to the end of the text, or to 0 when the text is null.
            InputEntry.CursorPosition = InputEntry.Text?.Length ?? 0;
		}

        public void Unfocus()
        {
            InputEntry.Unfocus();
		}

        private void EntryUnfocusedHandler(object s, System.EventArgs e)
        {
            // Called on each loss of focus rather than on each keystroke; Validate runs before
            // ToggleFocusLost.
            ViewModel.Validate();
            ViewModel.ToggleFocusLost();
        }
    }
}
