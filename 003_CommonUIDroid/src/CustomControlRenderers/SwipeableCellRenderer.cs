/*
 * Turns raw touch events on a cell's native view into PanUpdatedEventArgs for a SwipeableCell. It
 * also fires a long click when a touch is held about half a second without much horizontal
 * movement. Down reports Started and starts a one-shot timer. Move reports Running deltas in dp,
 * or Canceled once vertical travel passes MaxVerticalDelta. Up and Cancel stop the timer. When
 * OnPanUpdated returns true, the parent is told not to intercept the rest of the touch sequence.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Common.Infrastructure;
using Common.UI.CustomControls;
using Xamarin.Forms;

namespace Common.UI.Droid.CustomControlRenderers
{
	public class SwipeableCellRenderer : Xamarin.Forms.Platform.Android.ViewCellRenderer
	{
		/// <summary>
		/// Limit in dp, used for both vertical cancellation and horizontal long-click tolerance.
		/// </summary>
		const double MaxVerticalDelta = 20;

		private double _lastTouchX;
		private double _lastTouchY;
		private double _deltaX;
		private double _deltaY;

		private Activity _activity;
		private Timer _timer;

		protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
		{
			var cell = base.GetCellCore(item, convertView, parent, context);
			cell.Touch += new WeakEventHandler<global::Android.Views.View.TouchEventArgs>(CellTouchHandler).Handler;
			// The activity is kept so the timer callback, which runs on a thread-pool thread, can
			// post PerformLongClick to the UI thread.
			_activity = context as Activity;

			return cell;
		}

		protected virtual void CellTouchHandler(object sender, global::Android.Views.View.TouchEventArgs e)
		{
			if (Cell is SwipeableCell swipeableCell)
			{
				PanUpdatedEventArgs args = null;
				var whatHappened = e.Event.Action;
				switch (whatHappened)
				{
					case MotionEventActions.Down:
						args = new PanUpdatedEventArgs(GestureStatus.Started, 0);
						_lastTouchX = e.Event.GetX();
						_lastTouchY = e.Event.GetY();
						_deltaX = 0;


						if (sender is ViewGroup parent && _activity != null)
						{
							// The timer is due after 500 ms with period -1, so it fires once. The
							// long click happens only if the horizontal delta at that moment is
							// under 20 dp.
							_timer = new Timer(
								(state) =>
								{
									if (Math.Abs(_deltaX) < MaxVerticalDelta)
									{
										_activity.RunOnUiThread(() => parent.PerformLongClick());
									}
									DisableTimer();
								}, this, 500, -1);
						}

						break;

					case MotionEventActions.Cancel:
						DisableTimer();
						args = new PanUpdatedEventArgs(GestureStatus.Canceled, 0);
						break;

					case MotionEventActions.Up:
						args = new PanUpdatedEventArgs(GestureStatus.Completed, 0);
						DisableTimer();
						break;

					case MotionEventActions.Move:
						var metrics = global::Android.App.Application.Context.Resources.DisplayMetrics;
						// Pixel offsets are divided by density to get dp; 60 px at density 3 is 20
						// dp.
						_deltaX = (e.Event.GetX() - _lastTouchX) / metrics.Density;
						_deltaY = (e.Event.GetY() - _lastTouchY) / metrics.Density;

						// Vertical movement over 20dp in either direction cancels the gesture.
						args = Math.Abs(_deltaY) <= MaxVerticalDelta
							? args = new PanUpdatedEventArgs(GestureStatus.Running, 0, _deltaX, _deltaY)
							: args = new PanUpdatedEventArgs(GestureStatus.Canceled, 0);
						break;
				}


				if (args != null && swipeableCell.OnPanUpdated(args))
				{
					(sender as global::Android.Views.View)?.Parent?.RequestDisallowInterceptTouchEvent(true);
				}
			}
		}

		private void DisableTimer()
		{
			// Disposing stops a pending long click, and nulling the field makes a repeated call do
			// nothing.
			_timer?.Dispose();
			_timer = null;
		}
	}
}
