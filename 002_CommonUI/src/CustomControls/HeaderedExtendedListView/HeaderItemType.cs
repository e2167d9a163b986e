/*
 * Immutable description of one list column: id, label, order number, proportion, bound property
 * name and whether sorting is on. All fields are fixed in the constructor, and the last two
 * default to null and false.
 */
namespace Common.UI.CustomControls.HeaderedExtendedListView
{
	public sealed class HeaderItemType
	{
		public readonly string HeaderItemTypeString;
		public readonly string HeaderString;
		public readonly int OrderNumber;
		public readonly double Proportion;
		public readonly string PropertyName;
		public readonly bool IsSortEnabled;

		public HeaderItemType(string id, string label, int orderNum, double prop, string propertyName = null, bool isSortable = false)
		{
			HeaderItemTypeString = id;
			HeaderString = label;
			OrderNumber = orderNum;
			Proportion = prop;
			PropertyName = propertyName;
			IsSortEnabled = isSortable;
		}
	}
}
