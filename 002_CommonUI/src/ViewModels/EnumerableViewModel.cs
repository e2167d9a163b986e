/*
 * Declares a BaseCellViewModel subtype that adds no members.
 */
namespace Common.UI.ViewModels
{
	public class EnumerableViewModel : BaseCellViewModel { }
}
