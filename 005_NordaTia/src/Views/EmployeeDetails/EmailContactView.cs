/*
 * Extends the contact row with a mail icon on the right side. Tapping the icon runs the view
 * model's SentEmailCommand, and the icon's image comes from EmailImageSource.
 */
namespace NordaTia.Views.EmployeeDetails
{
    using Common.Infrastructure.Extensions;
    using Common.UI.Extensions;
    using ViewModels.EmployeeDetails;
    using Xamarin.Forms;
    using static Common.Infrastructure.Extensions.DeviceExtensions;

    public class EmailContactView : ContactView<EmailContactViewModel>
    {
		private Image _mailImage;
		private TapGestureRecognizer _mailTapGestureRecognizer;

		public override void Initialize()
		{
			base.Initialize();

			// Kept in a field so that the command binding can be added here and later removed.
			_mailTapGestureRecognizer = new TapGestureRecognizer();

			_mailImage = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				GestureRecognizers = { _mailTapGestureRecognizer },
				Margin = new Thickness(
					DeviceValue(16), 
					DeviceValue(6), 
					DeviceValue(16), 
					DeviceValue(12)),
			};
		}

		public override void BuildLayout()
		{
			// Must be set before base.BuildLayout, which adds ContentView to the grid only if it
			// is non-null at that moment; Initialize must already have created _mailImage.
			ContentView = _mailImage;
			base.BuildLayout();
		}

		public override void AddBindings()
		{
			base.AddBindings();

			_mailTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, nameof(EmailContactViewModel.SentEmailCommand));
			_mailImage.SetBinding(Image.SourceProperty, nameof(EmailContactViewModel.EmailImageSource));
		}

		public override void RemoveBindings()
		{
			base.RemoveBindings();

			_mailTapGestureRecognizer.RemoveBinding(TapGestureRecognizer.CommandProperty);
		}
    }
}
