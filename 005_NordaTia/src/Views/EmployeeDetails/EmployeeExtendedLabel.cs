/*
 * Adds a bindable UseCopyBoard flag to ExtendedLabel; the getter and setter only read and write
 * the bindable property, so the flag can be set in code or through a binding.
 */
namespace NordaTia.Views.EmployeeDetails
{
	using Common.Helpers;
	using Common.UI.CustomControls;
	using Xamarin.Forms;

	public class EmployeeExtendedLabel : ExtendedLabel
	{
		public static readonly BindableProperty UseCopyBoardProperty =
			BindingHelper.Create<EmployeeExtendedLabel, bool>(nameof(UseCopyBoard));

		public bool UseCopyBoard
		{
            get => (bool)GetValue(UseCopyBoardProperty);
			set => SetValue(UseCopyBoardProperty, value);
		}
	}
}
