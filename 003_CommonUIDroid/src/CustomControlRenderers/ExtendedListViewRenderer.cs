/*
 * Adjusts the Android list renderer for ExtendedListView: a transparent selector, scroll bar
 * visibility from ScrollEnabled, and a touch handler. Property changes can scroll back to the top
 * on a new items source or bring a requested row into view. A tap that lands on no item runs
 * AndroidTapCommand.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Common.UI.CustomControls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedListViewRenderer : ListViewRenderer
    {
        #region Properties
        protected ExtendedListView ExtendedListView => Element as ExtendedListView;
        #endregion
        #region Constructor
        public ExtendedListViewRenderer(Context context) : base(context) { }
        #endregion
        #region Override methods
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            // Detaches the touch handler from the previous element's control so it is not
            // subscribed twice.
            if (e.OldElement != null && Control != null)
            {
                Control.Touch -= OnControlTouch;
            }
            if (e.NewElement != null)
            {
                // A transparent selector hides the default press highlight.
                Control.Selector = new ColorDrawable(Color.Transparent.ToAndroid());
                Control.VerticalScrollBarEnabled = ExtendedListView.ScrollEnabled;
                Control.Touch += OnControlTouch;
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == ItemsView<Cell>.ItemsSourceProperty.PropertyName && ExtendedListView.IsScrollTopOnReload)
            {
                // Scroll to top when the item source is changed
                Control.SmoothScrollToPositionFromTop(0, 0);
            }
            if (e.PropertyName == ExtendedListView.ScrolledIndexPathProperty.PropertyName && ExtendedListView.ScrolledIndexPath != null)
            {
                // Row and Section are added into one flat position, e.g. Row 3 in Section 1 gives
                // 4.
                var position = ExtendedListView.ScrolledIndexPath.Row + ExtendedListView.ScrolledIndexPath.Section;
                // Scrolls only when the position lies outside the visible rows; the minus one also
                // counts the last two visible rows as needing a scroll.
                if (position < Control.FirstVisiblePosition || position >= (Control.LastVisiblePosition - 1))
                {
                    // Places the row 10 px below the top of the list.
                    Control.SetSelectionFromTop(position, 10);
                }
            }
        }
        void OnControlTouch(object sender, Android.Views.View.TouchEventArgs e)
        {
            // Left unhandled so the list still processes the touch normally.
            e.Handled = false;
            if (ExtendedListView.AndroidTapCommand != null)
            {
                if (e.Event.Action == MotionEventActions.Up)
                {
                    var position = Control.PointToPosition((int)e.Event.GetX(), (int)e.Event.GetY());
                    var id = Control.GetItemIdAtPosition(position);
                    // A tap outside any row gives an invalid position, for which AdapterView
                    // returns a negative id; only then does the command run, with a null
                    // parameter.
                    if (id < 0)
                    {
                        ExtendedListView.AndroidTapCommand.Execute(null);
                    }
                }
            }
        }
        #endregion
    }
}
