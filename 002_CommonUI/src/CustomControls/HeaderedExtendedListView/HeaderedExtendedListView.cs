/*
 * Pairs a header grid of column titles with a list of type TList, stacked vertically with no
 * spacing. The constructor must run Initialize first, because it creates HeaderItems, the optional
 * Header and the list, and the steps after it use them. The later steps add the column widths,
 * then the header cells, then place both views, then bind the items. Every header step is skipped
 * when HeaderHeight gives no header. The overridable steps run while the base constructor runs,
 * before any derived constructor body.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Infrastructure.Extensions;
using static Common.Resources.AppResources;
using Common.UI.CustomControls.HeaderedExtendedListView.Models;
using Xamarin.Forms;

namespace Common.UI.CustomControls.HeaderedExtendedListView
{
	public class HeaderedExtendedListView<T, TList> : StackLayout, System.IDisposable where TList : ExtendedListView, new()
	{
		/// <summary>
		/// Links each column to the view model of its header cell, so callers can change header
		/// text through GetModel.
		/// </summary>
		protected IDictionary<HeaderItemType, HeaderItemViewModel> HeaderItems;

		protected IEnumerable<HeaderItemType> Columns;
		protected IEnumerable<double> Proportions;

		protected Grid Header;

		protected TList ListView;

		private readonly Color _headerColor;
		private readonly Color _headerBorderColor;

		public HeaderedExtendedListView(IEnumerable<HeaderItemType> columns, Color headerColor, Color headerBorderColor)
		{
			Columns = columns.OrderBy(item => item.OrderNumber);
			Proportions = Columns.Select(item => item.Proportion);

			_headerColor = headerColor;
			_headerBorderColor = headerBorderColor;

			Spacing = 0;

			Initialize();
			AddColumnDefinitions();
			AddColumns();
			Build();
			Bind();
		}

		/// <summary>
		/// The height depends on the device type. An override that returns 0 or less turns the
		/// header off altogether.
		/// </summary>
		public virtual int HeaderHeight => DeviceExtensions.OnDevice(40, 60);

		/// <summary>Scroll to the specified item and position.</summary>
		/// <param name="item">Item.</param>
		/// <param name="position">Position.</param>
		/// <param name="animated">If set to <c>true</c> animated.</param>
		public virtual void ScrollTo(object item, ScrollToPosition position, bool animated)
		{
			ListView.ScrollTo(item, position, animated);
		}

		/// <summary>
		/// After this runs, the fields are null, so the control can no longer be used.
		/// </summary>
		public virtual void Dispose()
		{
			HeaderItems.Clear();
			HeaderItems = null;

			Columns = null;
			Proportions = null;

			if (Header != null)
			{
				Header.Children.Clear();
				Header = null;
			}

			ListView.Dispose();
			ListView = null;
		}

		/// <summary>Sets the proportions.</summary>
		/// <param name="proportions">Proportions.</param>
		public void SetProportions(double[] proportions)
		{
			// The new values are kept even when they are not applied. They are applied only when
			// their count matches the header's columns, and always as star shares, so {1, 2} gives
			// widths of one third and two thirds.
			Proportions = proportions;

			if (Header != null && Proportions.Count() == Header.ColumnDefinitions.Count)
			{
				for (int i = 0; i < Header.ColumnDefinitions.Count; i++)
				{
					Header.ColumnDefinitions[i].Width = new GridLength(proportions[i], GridUnitType.Star);
				}
			}
		}

		/// <summary>
		/// Gets the model of item.
		/// </summary>
		/// <param name="column">Column.</param>
		public HeaderItemViewModel GetModel(HeaderItemType column)
		{
			// This returns null for an unknown column, and for every column when there is no
			// header.
			if (HeaderItems.ContainsKey(column))
			{
				return HeaderItems[column];
			}

			return null;
		}

		protected virtual void AddColumnDefinitions()
		{
			if (Header != null)
			{
				foreach (var proportion in Proportions)
				{
					var columnDefinition = new ColumnDefinition { Width = new GridLength(proportion, GridUnitType.Star) };
					Header.ColumnDefinitions.Add(columnDefinition);
				}
			}
		}

		protected virtual void AddColumns()
		{
			if (Header != null)
			{
				for (int i = 0; i < Columns.Count(); i++)
				{
					var column = Columns.ElementAt(i);

					var header = new HeaderItemView(new LabelStyle());
					var model = new HeaderItemViewModel { Text = column.HeaderString };

					header.BindingContext = model;
					// A column passed twice makes Dictionary.Add throw.
					HeaderItems.Add(column, model);
					Header.Children.Add(header, i, 0);
				}
			}
		}

		protected virtual void Build()
		{
			if (Header != null)
			{
				Children.Add(Header);
			}

			Children.Add(ListView);
		}

		protected virtual void Bind()
		{
			ListView.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, "Items");
		}

		private void Initialize()
		{
			HeaderItems = new Dictionary<HeaderItemType, HeaderItemViewModel>();

			if (HeaderHeight > 0)
			{
				// create header
				Header = new Grid
				{
					Padding = 0,
					RowSpacing = 0,
					ColumnSpacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = _headerColor
				};

				// Row 0 holds the titles at a fixed height, and row 1 takes the rest for the
				// border strip.
				Header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(HeaderHeight, GridUnitType.Absolute) });
				Header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				// The border view spans from column 0 to Columns.Count in row 1, which is the full
				// width under the titles.
				Header.Children.Add(new ContentView { BackgroundColor = _headerBorderColor }, 0, Columns.Count(), 1, 2);
			}

			// create list
			ListView = new TList();
		}

		/// <summary>
		/// These members pass straight through to the inner list view.
		/// </summary>
		public DataTemplate ItemTemplate
		{
			get => ListView.ItemTemplate;
			set => ListView.ItemTemplate = value;
		}

		public DataTemplate GroupHeaderTemplate
		{
			get => ListView.GroupHeaderTemplate;
			set => ListView.GroupHeaderTemplate = value;
		}

		public event System.EventHandler<ItemTappedEventArgs> ItemTapped
		{
			add => ListView.ItemTapped += value;
			remove => ListView.ItemTapped -= value;
		}

		public bool HasUnevenRows
		{
			get => ListView.HasUnevenRows;
			set => ListView.HasUnevenRows = value;
		}

		public object SelectedItem
		{
			get => ListView.SelectedItem;
			set => ListView.SelectedItem = value;
		}
	}
}
