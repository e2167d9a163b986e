/*
 * A pull-to-refresh container whose Content goes into an inner ScrollView, so any assigned view
 * scrolls inside the refresh control. On iOS that scroll view scrolls back to the top whenever it
 * is resized while pulled past the top.
 */
using Xamarin.Forms;

namespace NordaTia.CustomControls
{
    public class RefreshLayout : RefreshView
    {
        public new View Content
        {
            get => ScrollView.Content;
            set => ScrollView.Content = value;
        }

        public ScrollView ScrollView { get; } =
			Device.RuntimePlatform == Device.iOS ? (ScrollView) new PaddingFixingScrollView() : new ScrollView();

		public RefreshLayout()
        {
            base.Content = ScrollView;
        }

		private class PaddingFixingScrollView : ScrollView
		{
			protected override void OnSizeAllocated(double width, double height)
			{
				// Runs before the base layout so that a negative offset left by a pull is cleared
				// before the new size is applied.
				ResetScroll();
				base.OnSizeAllocated(width, height);
			}

			private void ResetScroll()
			{
				if(ScrollY < 0)
				{
					ScrollToAsync(0, 0, false);
				}
			}
		}
    }
}
