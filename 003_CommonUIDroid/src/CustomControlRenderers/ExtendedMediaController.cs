/*
 * Extends the Android MediaController with two image buttons that run callbacks supplied by the
 * caller: a fullscreen toggle at the right and a refresh button at the left. The buttons are
 * created and their Click handlers attached in SetAnchorView, so they exist only after the
 * controller is anchored. Dispose detaches the handlers and drops both callbacks. The constructor
 * taking isFullscreenMode picks the toggle's icon and stores the resize action and refresh
 * command. The other constructors leave both unset, so clicks then do nothing.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.UI.Droid.Helpers;

namespace Common.UI.Droid.CustomControlRenderers
{
    /// <summary>
    /// Extended MediaController.
    /// </summary>
    public class ExtendedMediaController : MediaController
    {
        private readonly Context _context;
        private readonly bool _isFullScreenMode;
        private Action _customActionOnResize;

        /// <summary>
        /// The refresh button executes this with a null parameter. The click handler reads it on
        /// each click, so it can be replaced at any time and the next click uses the new command.
        /// </summary>
        public ICommand RefreshCommand { get; set; }

        private ImageButton _fullscreenButton;
        private ImageButton _refreshButtun;

        public ExtendedMediaController(Context context) : base(context)
        {
            _context = context;
        }
        
        public ExtendedMediaController(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _context = context;
        }

        public ExtendedMediaController(Context context, bool isFullscreenMode, Action customActionOnResize, ICommand refreshCommand) : base(context)
        {
            _context = context;
            _isFullScreenMode = isFullscreenMode;
            _customActionOnResize = customActionOnResize;
            RefreshCommand = refreshCommand;
        }

        protected ExtendedMediaController(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <inheritdoc />
        public override void SetAnchorView(View view)
        {
            // The base anchors the controller first. The two buttons are then added as extra
            // children of the controller.
            base.SetAnchorView(view);

            InitFullscreenButton();
            SubscribeEvents();
        }

        /// <inheritdoc />
        public override void Show(int timeout)
        {
            // Every requested timeout is lengthened by 3000 ms, for example Show(3000) keeps the
            // controls visible for 6000 ms.
            base.Show(timeout + 3000);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed only for buttons that exist, since SetAnchorView, which
                // creates them, may never have been called.
                UnsubscribeEvents();
                _customActionOnResize = null;
                RefreshCommand = null;
            }

            base.Dispose(disposing);
        }

        private void InitFullscreenButton()
        {
            var layoutParams = new FrameLayout.LayoutParams(
                DimensionHelper.DpToPx(30), 
                DimensionHelper.DpToPx(30), 
                GravityFlags.Right);

            layoutParams.SetMargins(0, DimensionHelper.DpToPx(10), DimensionHelper.DpToPx(16), 0);
            // The icon shows the mode to switch to: normal_size when already fullscreen, full_size
            // otherwise.
            var drawableResource = _isFullScreenMode ? Resource.Drawable.normal_size : Resource.Drawable.full_size;
            using (var drawable = ContextCompat.GetDrawable(_context, drawableResource))
            {
                _fullscreenButton = new ImageButton(_context)
                {
                    Id = Resource.Id.mediaplayer_btn_fullscreen,
                    Background = drawable
                };
                AddView(_fullscreenButton, layoutParams);
            }

            _refreshButtun = new ImageButton(_context)
            {
                Id = Resource.Id.mediaplayer_btn_refresh,
                Background = ContextCompat.GetDrawable(_context, Resource.Drawable.refresh)
            };

            // The refresh button is 20 by 20 with left gravity, offset 20 from the left and 16
            // from the top. The fullscreen button above is 30 by 30 with right gravity, offset 10
            // from the top and 16 from the right.
            layoutParams = new FrameLayout.LayoutParams(
                DimensionHelper.DpToPx(20),
                DimensionHelper.DpToPx(20),
                GravityFlags.Left);

            layoutParams.SetMargins (DimensionHelper.DpToPx(20), DimensionHelper.DpToPx(16), 0, 0);
            AddView(_refreshButtun, layoutParams);
        }

        private void SubscribeEvents()
        {
            _fullscreenButton.Click += FullscreenButtonOnClick;
            _refreshButtun.Click += RefreshButtonOnClick;
        }

        private void UnsubscribeEvents()
        {
            if (_fullscreenButton != null)
                _fullscreenButton.Click -= FullscreenButtonOnClick;
            if (_refreshButtun != null)
                _refreshButtun.Click -= RefreshButtonOnClick;
        }

        private void FullscreenButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (sender is ImageButton imageButton)
            {
                _customActionOnResize?.Invoke();
            }
        }

        private void RefreshButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (sender is ImageButton imageButton)
            {
                RefreshCommand?.Execute(null);
            }
        }
    }
}
