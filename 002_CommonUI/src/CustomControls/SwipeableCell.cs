/*
 * A list cell whose middle content can be dragged sideways to reveal a left or right action
 * layout. Pan events reach OnPanUpdated, which tracks the revealed width in _gestureX and, on
 * release, animates it to fully open or fully closed. UpdateSlideMenu applies that width to an
 * outer grid column and shifts the content with a negative margin. A static reference under a lock
 * records the last cell that started a pan, so starting a pan on another cell closes the earlier
 * one, and HideOpenedSlideMenu closes it from outside. Initialize must build the grid first,
 * because the layout setters do nothing while it is null.
 */
using System;
using System.Windows.Input;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
    public class SwipeableCell : BaseCell, IAnimatable
    {
        public static BindableProperty TapCommandProperty = BindingHelper.Create<SwipeableCell, ICommand>(nameof(TapCommand));

        /// <summary>
        /// Shared across all instances; it is the cell that most recently started a pan.
        /// </summary>
        private static SwipeableCell _lastCellWithOpenedSlideMenu;
        private static readonly object _cellsLock = new object();

        private Action _updateAccessibilityAction;
        private Grid _rootGrid;
        /// <summary>
        /// Revealed width of the side layout; UpdateSlideMenu clamps it to between 0 and
        /// LayoutWidth, and any value above 0 counts as open.
        /// </summary>
        private double _gestureX;
        private bool _isAnimationRunning;
        private bool _isSlideMenuShown;
        /// <summary>
        /// True reveals the right column after a leftward pan; false reveals the left column.
        /// </summary>
        private bool _isRightLayoutAppearing;
        private Layout _leftLayout;
        private Layout _rightLayout;
        private View _rootLayout;
        private View _topSeparator;
        private View _bottomSeparator;

        /// <summary>
        /// Pans of up to 20 units leave _gestureX unchanged, and the first 20 units are subtracted
        /// from the revealed width.
        /// </summary>
        private const int MinThreshold = 20;

        public ICommand TapCommand
        {
            get => (ICommand)GetValue(TapCommandProperty);
            set => SetValue(TapCommandProperty, value);
        }

        protected View TopSeparator
        {
            get => _topSeparator;
            set
            {
                if (_topSeparator != null)
                {
                    _rootGrid.Children.Remove(_topSeparator);
                }

                _topSeparator = value;
                if (_topSeparator != null)
                {
                    _rootGrid.Children.Add(_topSeparator, 0, 3, 0, 1);
                }

                _rootGrid.Padding = _topSeparator == null ? 0 : new Thickness { Top = 1 }.OnPlatform<Thickness>(0);
            }
        }

        protected View BottomSeparator
        {
            get => _bottomSeparator;
            set
            {
                if (_bottomSeparator != null)
                {
                    _rootGrid.Children.Remove(_bottomSeparator);
                }

                _bottomSeparator = value;
                if (_bottomSeparator != null)
                {
                    // Spans all three columns in the bottom row.
                    _rootGrid.Children.Add(_bottomSeparator, 0, 3, 2, 3);
                }
            }
        }

        protected View RootLayout
        {
            get => _rootLayout;
            set
            {
                // Values assigned before Initialize creates the grid are dropped.
                if (_rootGrid != null)
                {
                    if (_rootLayout != null)
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // On iOS, gesture recognizers are removed from the old layout before
                            // it leaves the grid.
                            _rootLayout.GestureRecognizers.Clear();
                        }
                        _rootGrid.Children.Remove(_rootLayout);
                    }
                    // The content sits in the middle, star-sized column of the centre row.
                    _rootGrid.Children.Add(value, 1, 1);
                    _rootLayout = value;
                }
            }
        }

        protected Layout RightLayout
        {
            get => _rightLayout;
            set
            {
                if (_rootGrid != null)
                {
                    if (_rightLayout != null)
                    {
                        _rootGrid.Children.Remove(_rightLayout);
                    }
                    // The right layout occupies column 2, which starts at width 0.
                    _rootGrid.Children.Add(value, 2, 1);
                    _rightLayout = value;
                }
            }
        }

        protected Layout LeftLayout
        {
            get => _leftLayout;
            set
            {
                if (_rootGrid != null)
                {
                    if (_leftLayout != null)
                    {
                        _rootGrid.Children.Remove(_leftLayout);
                    }
                    _leftLayout = value;
                    if (_leftLayout != null)
                    {
                        // Unlike the root and right setters, null is accepted here and leaves
                        // column 0 empty.
                        _rootGrid.Children.Add(value, 0, 1);
                    }
                }
            }
        }

        protected int RightLayoutWidth { get; set; }
        protected int LeftLayoutWidth { get; set; }
        /// <summary>
        /// With both widths at their default of 0, the clamp in UpdateSlideMenu keeps the menu
        /// shut.
        /// </summary>
        protected int LayoutWidth => _isRightLayoutAppearing ? RightLayoutWidth : LeftLayoutWidth;

        public SwipeableCell() : base(null)
        {
        }

        #region methods

        public static void HideOpenedSlideMenu()
        {
            lock (_cellsLock)
            {
                if (_lastCellWithOpenedSlideMenu != null)
                {
                    _lastCellWithOpenedSlideMenu.DisposeAccessibilityAction();
                    // Closes without animation and releases the shared reference.
                    _lastCellWithOpenedSlideMenu.HideSlideMenu(true);
                    _lastCellWithOpenedSlideMenu = null;
                }
            }
        }

        public void SetUpdateAccessibilityAction(Action action)
        {
            _updateAccessibilityAction = action;
        }

        public void OnCellTapped()
        {
            // While the menu is open, a tap closes it with animation instead of running
            // TapCommand.
            if (_gestureX > 0)
            {
                HideSlideMenu(false);
                return;
            }
            TapCommand?.Execute(this);
        }

        public bool OnPanUpdated(PanUpdatedEventArgs args)
        {
            if (!_isAnimationRunning && _rootGrid != null)
            {
                switch (args.StatusType)
                {
                    // Takes ownership of the gesture, first closing, with animation, any other
                    // cell left open.
                    case GestureStatus.Started:
                        lock (_cellsLock)
                        {
                            if (_lastCellWithOpenedSlideMenu != null && _lastCellWithOpenedSlideMenu != this)
                            {
                                _lastCellWithOpenedSlideMenu.DisposeAccessibilityAction();
                                _lastCellWithOpenedSlideMenu.HideSlideMenu();
                            }
                            _lastCellWithOpenedSlideMenu = this;
                            // With LayoutWidth 80, a pan starting at 80 counts as shown; one
                            // starting at a partial 40 does not.
                            _isSlideMenuShown = _gestureX >= LayoutWidth && LayoutWidth > 0;
                        }
                        break;
                    case GestureStatus.Completed:
                    case GestureStatus.Canceled:
                        // Ignores the release if another cell has taken ownership since this pan
                        // began.
                        if (_lastCellWithOpenedSlideMenu != this)
                        {
                            break;
                        }

                        // With LayoutWidth 80, a release past 20 (80 / 4, integer division) opens
                        // the menu. A pan that began fully open always closes it on release.
                        if (_gestureX > LayoutWidth / 4 && !_isSlideMenuShown)
                        {
                            ShowSlideMenu();
                        }
                        else
                        {
                            HideSlideMenu();
                            // On Android, a pan that completes with no movement on a closed cell
                            // is treated as a tap.
                            if (!_isSlideMenuShown && _gestureX == 0 && args.StatusType == GestureStatus.Completed && Device.RuntimePlatform == Device.Android)
                            {
                                TapCommand?.Execute(this);
                            }
                        }
                        break;
                    case GestureStatus.Running:
                        if (_lastCellWithOpenedSlideMenu == this)
                        {
                            // Starting closed, TotalX -50 picks the right side and gives a width
                            // of 30. Starting open with LayoutWidth 80, a 30-unit drag in either
                            // direction leaves 50.
                            var absX = Math.Abs(args.TotalX);
                            if (absX > MinThreshold)
                            {
                                if (_isSlideMenuShown)
                                {
                                    _gestureX = LayoutWidth - absX;
                                }
                                else
                                {
                                    _isRightLayoutAppearing = args.TotalX < 0;
                                    _gestureX = absX - MinThreshold;
                                }
                            }
                            // Runs on every move, even below the threshold, so the columns always
                            // reflect the current width.
                            UpdateSlideMenu();
                        }
                        break;
                }
            }

            // Reports true while any part of a side layout is revealed.
            return _gestureX > 0;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Three rows hold the top separator, the content and the bottom separator. The two
            // outer columns start at width 0 and are widened to reveal the side layouts.
            _rootGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 0 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 0 },
                }
            };
            RootLayout = new StackLayout();
            LeftLayout = new StackLayout();
            RightLayout = new StackLayout();
        }

        protected override void BuildLayout()
        {
            base.BuildLayout();
            View = _rootGrid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Copies the cell's current height onto the grid each time the binding context
            // changes.
            _rootGrid.HeightRequest = Height;
        }

        /// <summary>
        /// Subclass hook, called on the main thread with the clamped width after every update.
        /// </summary>
        public virtual void OnSlideMenuWidthChanged(double newSize)
        {
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Snaps the menu shut without animation when the cell disappears.
            HideSlideMenu(false);
        }

        protected void HideSlideMenu(bool fast = false)
        {
            if (_gestureX > 0)
            {
                if (fast)
                {
                    _gestureX = 0;
                    UpdateSlideMenu();
                }
                else
                {
                    // While this flag is set, OnPanUpdated ignores all events; the animation's
                    // finished callback clears it after the 250 ms, 16 ms-per-frame run.
                    _isAnimationRunning = true;
                    new Animation(value =>
                    {
                        _gestureX = value;
                        UpdateSlideMenu();
                    }, _gestureX, 0, Easing.Linear).Commit(this, nameof(HideSlideMenu), 16, 250, null,
                        (d, b) => _isAnimationRunning = false);
                }
            }
        }

        /// <summary>
        /// The work is posted to the main thread, so the clamping happens there, after this method
        /// returns.
        /// </summary>
        private async void UpdateSlideMenu()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _gestureX = Math.Min(LayoutWidth, _gestureX);
                _gestureX = Math.Max(0, _gestureX);
                // Revealing 60 on the right sets column 2 to 60, column 0 to 0 and the content's
                // left margin to -60. The content then slides left instead of being squeezed.
                _rootGrid.ColumnDefinitions[_isRightLayoutAppearing ? 2 : 0].Width = _gestureX;
                _rootGrid.ColumnDefinitions[_isRightLayoutAppearing ? 0 : 2].Width = 0;
                if (_rootLayout != null)
                {
                    _rootLayout.Margin = _isRightLayoutAppearing ? new Thickness { Left = -_gestureX } : new Thickness { Right = -_gestureX };
                    if (_isRightLayoutAppearing)
                    {
                        // The accessibility action runs only while the right side is being
                        // revealed.
                        _updateAccessibilityAction?.Invoke();
                    }
                }
                OnSlideMenuWidthChanged(_gestureX);
            });
        }

        private void ShowSlideMenu()
        {
            // Animates from the current width up to the full LayoutWidth and blocks pan handling
            // until it finishes.
            _isAnimationRunning = true;
            new Animation(value =>
            {
                _gestureX = value;
                UpdateSlideMenu();
            }, _gestureX, LayoutWidth, Easing.Linear).Commit(this, nameof(ShowSlideMenu), 16, 250, null,
                (d, b) => _isAnimationRunning = false);
        }

        private void DisposeAccessibilityAction()
        {
            // Cleared when another cell takes over or the menu is closed from outside, so this
            // cell no longer triggers the action.
            _updateAccessibilityAction = null;
        }

        #endregion

        #region IAnimatable impl

        public void BatchBegin() { }
        public void BatchCommit() { }

        #endregion
    }
}
