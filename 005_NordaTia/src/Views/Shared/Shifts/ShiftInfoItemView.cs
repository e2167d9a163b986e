/*
 * Shows one label–value row of shift information: a right-aligned caption in an auto-sized column
 * and a value of up to two lines in the remaining width. Initialize creates the controls that
 * BuildLayout, ApplyStyles and AddBindings then use, so it has to run before them. The caption
 * text, value text, value colour, tap command and bottom spacing all come from
 * ShiftInfoItemViewModel by binding, and RemoveBindings detaches each of them again.
 */
using Common.Infrastructure.Extensions;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Views;
using NordaTia.Resources;
using NordaTia.ViewModels.Shared.Shifts;
using Xamarin.Forms;

namespace NordaTia.Views.Shared.Shifts
{
    public class ShiftInfoItemView : ModeledBaseView<ShiftInfoItemViewModel>
    {
        /// <summary>
        /// Reads the laid-out Width but writes WidthRequest, so a value set here shows up in the
        /// getter only after the next layout pass; before the first pass Xamarin.Forms reports -1.
        /// </summary>
        public double LabelWidth
        {
            get => _label.Width;
            set => _label.WidthRequest = value;
        }

        private Label _label;
        private Label _valueLabel;

        private TapGestureRecognizer _valueTapGestureRecognizer;

        public override void Initialize()
        {
            base.Initialize();

            _label = new Label
            {
                AutomationId = GetType().Name + "__label",
                
                Margin = new Thickness { Top = 2.DeviceValue() },
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Start
			};

            // Kept in a field so AddBindings can bind its Command and RemoveBindings can unbind
            // it.
            _valueTapGestureRecognizer = new TapGestureRecognizer();
            _valueLabel = new Label
            {
                AutomationId = GetType().Name + "__valueLabel",
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                GestureRecognizers = { _valueTapGestureRecognizer }
            };
        }

        public override void BuildLayout()
        {
            base.BuildLayout();

			Content = new Grid
            {
                ColumnSpacing = 10.OnDevice(15),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Children =
                {
                    { _label, 0, 0 },
				    { _valueLabel, 1, 0 }
                }
            };
        }

        public override void ApplyStyles()
        {
            base.ApplyStyles();

            _label.SetStyle(AppResources.Styles.ShiftDetails.InfoLabel);
            _valueLabel.SetStyle(AppResources.Styles.ShiftDetails.InfoValue);
        }

        public override void AddBindings()
        {
            base.AddBindings();

            _label.SetBinding(Label.TextProperty, nameof(ViewModel.Label));
		    _valueLabel.SetBinding(Label.TextProperty, nameof(ViewModel.Value));
		    _valueLabel.SetBinding(Label.TextColorProperty, nameof(ViewModel.ValueColor));
            _valueTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(ViewModel.Command));
		    // A separated row gets a bottom margin of 16 or 24 (chosen by OnDevice); otherwise the
		    // margin is zero and the next row follows directly.
		    this.SetBinding(MarginProperty, nameof(ViewModel.IsSeparatedFromNext), converter: new Common.UI.Converters.GenericValueConverter<bool, Thickness>(isSeparated => new Thickness { Bottom = isSeparated ? 16.OnDevice(24) : 0 }));
		}

        public override void RemoveBindings()
        {
            base.RemoveBindings();

            this.RemoveBinding(MarginProperty);

            _valueTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
		    _valueLabel.RemoveBinding(Label.TextColorProperty);
		    _valueLabel.RemoveBinding(Label.TextProperty);
		    _label.RemoveBinding(Label.TextProperty);
        }
    }
}
