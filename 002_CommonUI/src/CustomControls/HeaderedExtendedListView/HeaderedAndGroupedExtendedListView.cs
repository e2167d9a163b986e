/*
 * Lets the headered list view show grouped data by exposing the inner list's grouping switch. The
 * constructor hands the columns and header colors to the base class, which builds the header and
 * the list and then calls the overridden Bind. Bind ties the list's items to an "Items" property
 * of the binding context.
 */
using System.Collections.Generic;
using Common.UI.Extensions;

namespace Common.UI.CustomControls.HeaderedExtendedListView
{
	public class HeaderedAndGroupedExtendedListView<TKey, T, TList> : HeaderedExtendedListView<T, TList>
		where TList : ExtendedListView, new()
	{
		public HeaderedAndGroupedExtendedListView(
			IEnumerable<HeaderItemType> columns,
			Xamarin.Forms.Color headerColor = default(Xamarin.Forms.Color),
			Xamarin.Forms.Color headerBorderColor = default(Xamarin.Forms.Color)) : base(columns, headerColor, headerBorderColor)
		{ }

		protected override void Bind()
		{
			ListView.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, "Items");
		}

		/// <summary>
		/// Enables grouping
		/// </summary>
		public virtual bool IsGroupingEnabled
		{
			get { return ListView.IsGroupingEnabled; }
			set { ListView.IsGroupingEnabled = value; }
		}
	}
}
