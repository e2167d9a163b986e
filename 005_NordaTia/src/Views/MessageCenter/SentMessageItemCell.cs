/*
 * Extends the message list cell for sent messages with a recipients label, truncated at the tail,
 * in row 1, column 1 of the base cell's DataGrid.
 */
namespace NordaTia.Views.MessageCenter
{
    using Common.UI.CustomControls;
    using Xamarin.Forms;

	public class SentMessageItemCell : BaseMessageItemCell
    {
		private ExtendedLabel _recipientsLabel;

		protected override void Initialize()
		{
			base.Initialize();

			_recipientsLabel = new ExtendedLabel
			{
				LineBreakMode = LineBreakMode.TailTruncation
			};
		}

		protected override void BuildLayout()
		{
			base.BuildLayout();

			DataGrid.Children.Add(_recipientsLabel, 1, 1);
		}

		protected override void AddBindings()
		{
			base.AddBindings();

			// Binds the formatted text to Recipient, a path resolved directly on the cell's
			// binding context.
			_recipientsLabel.SetBinding(Label.FormattedTextProperty, "Recipient");
		}

		protected override void RemoveBindings()
		{
			_recipientsLabel.RemoveBinding(Label.FormattedTextProperty);

			base.RemoveBindings();
		}
    }
}
