/*
 * A cell view model that holds its row and section index, both settable.
 */
namespace Common.Infrastructure.Interfaces
{
	public interface ISelectableBaseCellViewModel
	{
		int RowIndex { get; set; }
		int SectionIndex { get; set; }
	}
}
