/*
 * Extends the message list cell for received messages with a sender label and a bindable IsRead
 * flag taken from Model.IsRead on the binding context. When IsRead changes, the subject and sender
 * labels are restyled with new LabelStyle instances built from their styles. The font is regular
 * for read messages and bold for unread ones.
 */
namespace NordaTia.Views.MessageCenter
{
	using static Common.Resources.AppResources;
	using Common.Helpers;
	using Common.UI.CustomControls;
	using Common.UI.Extensions;
	using static Resources.AppResources;
	using Xamarin.Forms;

    public class InboxMessageItemCell : BaseMessageItemCell
    {
		/// <summary>
		/// Defaults to true, so the bold restyle happens only once the binding supplies false.
		/// </summary>
		public static readonly BindableProperty IsReadProperty =
			BindingHelper.Create<BaseMessageItemCell, bool>(
				nameof(IsRead),
				defaultValue: true);

		private ExtendedLabel _senderLabel;

		public bool IsRead
		{
			get => (bool)GetValue(IsReadProperty);
			set => SetValue(IsReadProperty, value);
		}

		protected override void Initialize()
		{
			base.Initialize();

			_senderLabel = new ExtendedLabel
			{
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			// The sender goes into row 1, column 1 of the base cell's DataGrid.
			DataGrid.Children.Add(_senderLabel, 1, 1);
		}

		protected override void ApplyStyles()
		{
			base.ApplyStyles();

			_senderLabel.SetStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.SenderLabelStyle);
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			_senderLabel.SetBinding(Label.TextProperty, "Model.SenderName");
			this.SetBinding(IsReadProperty, "Model.IsRead");
		}

		protected override void RemoveBindings()
		{
			RemoveBinding(IsReadProperty);
			_senderLabel.RemoveBinding(Label.TextProperty);

			base.RemoveBindings();
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == IsReadProperty.PropertyName)
			{
				var fontType = IsRead ? FontType.Regular : FontType.Bold;

				// A new LabelStyle is built from SubjectLabelStyle with only Font replaced, and
				// the same is done for the sender label below.
				SubjectLabel.SetStyle(new LabelStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.SubjectLabelStyle)
				{
					Font = fontType
				});

				_senderLabel.SetStyle(new LabelStyle(NordaTia.Resources.AppResources.Styles.MessageCenter.SenderLabelStyle)
				{
					Font = fontType
				});
			}
		}
	}
}
