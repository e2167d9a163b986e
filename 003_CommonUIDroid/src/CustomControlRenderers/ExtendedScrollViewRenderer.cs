/*
 * Renders ExtendedScrollView so that touch scrolling can be switched off and a scroll-end
 * notification is raised. Each Scrolled event restarts a one-shot timer. The element's
 * OnScrollEnded runs only when no further scroll arrives before the timer elapses.
 */
using System.Timers;
using Android.Content;
using Android.Views;
using Common.UI.CustomControls;
using Common.UI.Droid.CustomControlRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Timer = System.Timers.Timer;

[assembly: ExportRenderer(typeof(ExtendedScrollView), typeof(ExtendedScrollViewRenderer))]

namespace Common.UI.Droid.CustomControlRenderers
{            
    /// <summary>
    /// Extended Scroll View Renderer.
    /// </summary>
    public class ExtendedScrollViewRenderer : ScrollViewRenderer
    {
        protected ExtendedScrollView ExtendedScrollView => Element as ExtendedScrollView;
        /// <summary>
        /// AutoReset false makes the timer fire once per restart. Its Interval stays at the
        /// System.Timers default of 100 ms, and Elapsed is raised on a thread-pool thread.
        /// </summary>
        private readonly Timer _timer = new Timer { AutoReset = false };

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedScrollViewRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public ExtendedScrollViewRenderer(Context context) : base(context)
        {
            _timer.Elapsed += TimerElapsedHandler;
        }

        /// <inheritdoc />
        public override bool OnTouchEvent(MotionEvent ev)
        {
            // When ScrollEnabled is false the touch is reported as unhandled and the base never
            // sees it, so the view does not scroll.
            return ExtendedScrollView.ScrollEnabled && base.OnTouchEvent(ev);
        }

        /// <inheritdoc />
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            ExtendedScrollView.Scrolled += ScrolledHandler;

            if (e.OldElement is ExtendedScrollView extendedScrollView) 
            {
                extendedScrollView.Scrolled -= ScrolledHandler;
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Elapsed -= TimerElapsedHandler;                
                _timer.Dispose();
            }

            base.Dispose(disposing);
        }

        private void TimerElapsedHandler(object s, ElapsedEventArgs e)
        {
            ExtendedScrollView.OnScrollEnded();
        }

        private void ScrolledHandler(object s, ScrolledEventArgs e)
        {
            // Stop then Start restarts the countdown. For example, scroll events 50 ms apart keep
            // postponing OnScrollEnded until 100 ms after the last one.
            _timer.Stop();
            _timer.Start();
        }
    }
}
