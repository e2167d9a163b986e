/*
 * Android ListView renderer that starts a drag on a long-press of a row while the element's
 * IsDragEnabled is set. It also scrolls the list while a drag hovers near the top or bottom edge.
 * The long-press puts the row position into plain-text clip data and uses DragShadowBuilder for
 * the shadow. Both handlers are detached from the old element and attached for the new one.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.UI.CustomControls;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class DraggableExtendedListViewRenderer : ListViewRenderer
	{
		protected DraggableExtendedListView DraggableExtendedListView => Element as DraggableExtendedListView;

		public DraggableExtendedListViewRenderer(Context context) : base(context)
		{}

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.ListView> e)
		{
			base.OnElementChanged(e);

			if (e.OldElement != null)
			{
				Control.ItemLongClick -= OnItemLongClick;
				Control.Drag -= OnDrag;
			}

			if (e.NewElement != null)
			{	
				Control.ItemLongClick += OnItemLongClick;
				Control.Drag += OnDrag;
			}
		}

		private void OnItemLongClick(object sender, AdapterView.ItemLongClickEventArgs eventArgs)
		{
			if (DraggableExtendedListView.IsDragEnabled)
			{
				var dragData = ClipData.NewPlainText("List", eventArgs.Position.ToString());
				eventArgs.View.Invalidate();
				var shadow = new CustomControlRenderers.DragShadowBuilder(eventArgs.View);

				// StartDrag is used below API 24 and StartDragAndDrop from 24 on.
				if ((int)Build.VERSION.SdkInt < 24)
				{
					eventArgs.View.StartDrag(dragData, shadow, null, 0);
				}
				else
				{
					eventArgs.View.StartDragAndDrop(dragData, shadow, null, 0);
				}
			}
		}

		private void OnDrag(object sender, global::Android.Views.View.DragEventArgs e)
		{
			if (e.Event.Action == DragAction.Location)
			{
				int height = Control.Height;
				// The top and bottom quarters of the list are scroll zones, and the speed grows
				// the deeper the pointer is inside a zone.
				int step = height / 4;
				int y = (int)e.Event.GetY();
				int scrollSpeed = 0;

				if (y < step)
				{
					scrollSpeed = -(step - y);
				}

				else if (y > height - step)
				{
					scrollSpeed = y - (height - step);
				}

				if (scrollSpeed != 0)
				{
					// The distance is squared and scaled by the zone size, keeping its sign. For
					// height 800, step is 200; y 60 gives -140, then (140/7)² = 400, divided by 20
					// gives 20, so the list scrolls up 20 px. At y 190 the result truncates to 0.
					scrollSpeed = (int)(Math.Pow(scrollSpeed / 7.0, 2.0) / (step / 10.0)) * (scrollSpeed < 0 ? -1 : 1);
					Control?.SmoothScrollBy(scrollSpeed, 0);
				}
			}
		}
	}
}
