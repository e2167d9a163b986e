/*
 * Implements an abstract page that lays out a three-row grid (navigation bar, content, footer)
 * inside a root relative layout, with an optional full-screen loading overlay and a single modal
 * dialog layer on top. The constructor creates the view model, then runs Initialize, SetBindings,
 * BuildLayout, ApplyStyles and SetContext in that order, and each step forwards to every view in
 * Subviews. Size allocation derives portrait or landscape from width versus height and pushes
 * changes to the view model, subviews, dialog view and overlay bounds. Bindings to the view model
 * are added on every appearance and removed on every disappearance. Dialogs go through
 * CreateDialog, then OpenDialog, then CloseDialog, with the opened flag checked under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autofac;
using Common.Enums;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure;
using Common.Infrastructure.Interfaces;
using Common.Resources;
using Common.Resources.Multilingual;
using Common.Services;
using Common.UI.CustomControls;
using Common.UI.Extensions;
using Common.UI.Interfaces;
using Common.UI.Views;
using Common.ViewModels;
using Common.Infrastructure.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Common.UI.Pages
{
    /// <summary>
    /// The new() constraint lets the constructor create its own view model before any layout work
    /// runs.
    /// </summary>
    public abstract class BasePage<TPageViewModel> : GradientPage where TPageViewModel : BasePageViewModel, new()
    {
        #region Public properties

        /// <summary>
        /// Changes to NavigationBarHeight are handled in OnPropertyChanged, which resizes grid row
        /// 0; the binding that feeds it is only set when the page has a navigation bar.
        /// </summary>
        public static BindableProperty NavigationBarHeightProperty =
            BindingHelper.Create<BasePage<TPageViewModel>, double>(nameof(NavigationBarHeight), 0);
        /// <summary>
        /// FooterBarHeight is the only thing that gives grid row 2 a non-zero height, through
        /// OnPropertyChanged.
        /// </summary>
        public static BindableProperty FooterBarHeightProperty =
            BindingHelper.Create<BasePage<TPageViewModel>, double>(nameof(FooterBarHeight), 0);
        /// <summary>
        /// Bound to the view model's IsLoading only when the page has a loading indicator; turning
        /// it on forces the overlay to lay out again.
        /// </summary>
        public static BindableProperty IsLoadingProperty =
            BindingHelper.Create<BasePage<TPageViewModel>, bool>(nameof(IsLoading));

        #endregion


        #region Protected properties

        /// <summary>
        /// Set to null in Dispose; OnAppResume and OnBackButtonPressed use null-conditional calls,
        /// so they do nothing after that.
        /// </summary>
        protected TPageViewModel ViewModel { get; private set; }

        protected NavigationBar NavigationBar;
        protected StackLayout FooterBar;

        /// <summary>
        /// These loading fields stay null when the page has no loading indicator, and every use of
        /// them in this class is guarded by _hasLoadingIndicator.
        /// </summary>
        private ActivityIndicator _loadingIndicator;
        private ExtendedLabel _loadingIndicatorMessage;

        protected Frame LoadingIndicatorFrame;

        protected RelativeLayout LoadingIndicatorRelativeLayout;
        /// <summary>
        /// ProtectedRootRelativeLayout becomes the page Content and stacks the grid, the loading
        /// overlay and the dialog container in the order they are added; RootRelativeLayout sits in
        /// the grid's content row.
        /// </summary>
        protected RelativeLayout ProtectedRootRelativeLayout;
        protected RelativeLayout RootRelativeLayout;

        protected Grid _rootGrid;

        /// <summary>
        /// Every lifecycle step, orientation change and Dispose is forwarded to the views in this
        /// list, so a view must be added here to receive them.
        /// </summary>
        protected readonly List<BaseView> Subviews;

        protected readonly bool HasFooterBar;
        private readonly bool _hasNavigationBar;
        private readonly bool _adjustNothing;
        private readonly bool _hasLoadingIndicator;

        /// <summary>
        /// Last non-zero size seen in OnSizeAllocated, used to skip repeated allocations of the
        /// same size.
        /// </summary>
        protected Size PageSize { get; private set; }

        /// <summary>
        /// Safe-area insets used to stretch the loading overlay past the page edges.
        /// </summary>
        protected Thickness SafeArea => BaseAppSettings.Instance.SafeArea;

        public double NavigationBarHeight { get => (double)GetValue(NavigationBarHeightProperty); set => SetValue(NavigationBarHeightProperty, value); }
        public double FooterBarHeight { get => (double)GetValue(FooterBarHeightProperty); set => SetValue(FooterBarHeightProperty, value); }

        public bool IsLoading { get => (bool)GetValue(IsLoadingProperty); set => SetValue(IsLoadingProperty, value); }

        #endregion


        #region Private properties

        /// <summary>
        /// The loading frame is a square of this size centred in the overlay.
        /// </summary>
        private readonly int _loadingIndicatorFrameSize = 120;
        /// <summary>
        /// Only sets the FooterBar HeightRequest; the grid's footer row stays at 0 until
        /// FooterBarHeight is set.
        /// </summary>
        private readonly int _footerHeight = DeviceExtensions.OnDevice(44, 66);

        #endregion

        #region Dialog Properties
        /// <summary>
        /// _isDialogOpened is read and written under _dialogOpenedLock; _dialogView stays set after
        /// closing, so OpenDialog can show it again.
        /// </summary>
        bool _isDialogOpened;
        BaseView _dialogView;
        StackLayout _dialogContainerLayout;

        /// <summary>
        /// One recognizer reused across CreateDialog calls; it carries no command.
        /// </summary>
        TapGestureRecognizer _dialogOutsideTap;

        object _dialogOpenedLock = new object();
        #endregion
        #region Constructors

        /// <summary>
        /// The flags are stored before Initialize runs because Initialize, BuildLayout and the
        /// later steps branch on them.
        /// </summary>
        protected BasePage(bool hasNavigationBar = true, bool hasFooterBar = false, bool adjustNothing = false, bool hasLoadingIndicator = true, bool hasGradient = false) : base(hasGradient)
        {
            _hasNavigationBar = hasNavigationBar;
            _adjustNothing = adjustNothing;
            _hasLoadingIndicator = hasLoadingIndicator;

            HasFooterBar = hasFooterBar;

            // Hides the navigation page's own bar, since the page draws its own NavigationBar in
            // grid row 0.
            NavigationPage.SetHasNavigationBar(this, false);

            Subviews = new List<BaseView>();

            // Created before Initialize, which reads the page name from it.
            ViewModel = new TPageViewModel();

            // Each step depends on the one before: BuildLayout places the grid made in Initialize,
            // ApplyStyles styles the loading label made there, and SetContext binds the frame.
            // Being virtual calls from a constructor, derived overrides run before the derived
            // constructor body.
            Initialize();

            SetBindings();

            BuildLayout();

            ApplyStyles();

            SetContext();
        }

        #endregion

        #region Overrided methods

        /// <summary>
        /// Disposes the dialog view and subviews first, then clears and drops the layouts, the
        /// navigation bar and the view model, and only then calls base.
        /// </summary>
        public override void Dispose()
        {
            _dialogOutsideTap = null;
            _dialogView?.Dispose();

            Subviews.ForEach(x => x.Dispose());
            Subviews.Clear();

            ProtectedRootRelativeLayout.Children.Clear();
            ProtectedRootRelativeLayout = null;

            // The loading layouts exist only when the page was built with a loading indicator.
            if (_hasLoadingIndicator)
            {
                LoadingIndicatorRelativeLayout.Children.Clear();
                LoadingIndicatorRelativeLayout = null;

                LoadingIndicatorFrame.Content = null;
                LoadingIndicatorFrame = null;

                _loadingIndicator = null;
                _loadingIndicatorMessage = null;
            }

            RootRelativeLayout.Children.Clear();
            RootRelativeLayout = null;

            FooterBar = null;

            NavigationBar?.Dispose();
            NavigationBar = null;

            ViewModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Initialize all views and local `ViewModel` variables (if exists).
        /// </summary>
        protected virtual void Initialize()
        {
            Title = ViewModel.GetPageName();

            ProtectedRootRelativeLayout = new RelativeLayout
            {
                Padding = 0,
            };

            // Adding the bar to Subviews gives it the same Initialize, BuildLayout and ApplyStyles
            // calls as other subviews.
            if (_hasNavigationBar)
            {
                NavigationBar = new NavigationBar();
                Subviews.Add(NavigationBar);
            }

            if (HasFooterBar)
            {
                // The footer is a plain layout and is not in Subviews, so it gets no lifecycle
                // calls.
                FooterBar = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = _footerHeight,
                    BackgroundColor = Color.Transparent
                };
            }

            RootRelativeLayout = new RelativeLayout
            {
                Padding = 0
            };

            // Rows 0 and 2 start at an absolute height of 0 and row 1 takes the rest, so a page
            // shows only content until bar heights are assigned.
            _rootGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    //NavigationBar
                    new RowDefinition { Height = new GridLength(0, GridUnitType.Absolute) },
                    //Content area
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    //Footer area
                    new RowDefinition { Height = new GridLength(0, GridUnitType.Absolute) },
                }
            };
            // RootRelativeLayout goes in column 0, row 1.
            _rootGrid.Children.Add(RootRelativeLayout, 0, 1);

            if (_hasNavigationBar)
            {
                _rootGrid.Children.Add(NavigationBar, 0, 0);
                // The double converts implicitly to an absolute GridLength; OnOrientationChanged
                // and NavigationBarHeight changes reassign it later.
                _rootGrid.RowDefinitions[0].Height = NavigationBar.Height;
            }

            if (HasFooterBar)
            {
                _rootGrid.Children.Add(FooterBar, 0, 2);
            }

            if (_hasLoadingIndicator)
            {
                _loadingIndicator = new ActivityIndicator
                {
                    Color = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Scale = DeviceExtensions.OnPlatform(1.5, 1.0, 1.0),
                    IsRunning = true
                };

                _loadingIndicatorMessage = new ExtendedLabel
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = CommonLabels.LoadingIndicatorText
                };

                LoadingIndicatorFrame = new Frame
                {
                    BackgroundColor = AppResources.Colors.GrayAlphaBackground,
                    Content = new StackLayout
                    {
                        Spacing = 0,
                        Children = { _loadingIndicator, _loadingIndicatorMessage }
                    }
                };

                // The overlay starts hidden; AddBindings ties its visibility to the view model's
                // IsLoading. The frame is centred by offset: a parent 400 wide gives x = (400 -
                // 120) / 2 = 140.
                LoadingIndicatorRelativeLayout = new RelativeLayout
                {
                    IsVisible = false,
                    BackgroundColor = AppResources.Colors.ShadowTransparent,
                    Children =
                    {
                        {
                            LoadingIndicatorFrame,
                            Constraint.RelativeToParent(parent => (parent.Width - _loadingIndicatorFrameSize) / 2),
                            Constraint.RelativeToParent(parent => (parent.Height - _loadingIndicatorFrameSize) / 2),
                            Constraint.Constant(_loadingIndicatorFrameSize),
                            Constraint.Constant(_loadingIndicatorFrameSize)
                        }
                    }
                };
            }
            else
            {
                // Explicit nulls make the no-indicator state plain; no code in this class touches
                // these fields without checking the flag.
                _loadingIndicator = null;
                _loadingIndicatorMessage = null;

                LoadingIndicatorFrame = null;
                LoadingIndicatorRelativeLayout = null;
            }

            // Only views already in Subviews are initialized here, so an override that adds
            // subviews after calling base must initialize them itself.
            Subviews.ForEach(subview => subview.Initialize());
        }

        /// <summary>
        /// Set all bindings between `ContentView/BasePage` and `ViewModel`.
        /// </summary>
        protected virtual void SetBindings()
        {
            Subviews.ForEach(subview => subview.SetBindings());
        }

        /// <summary>
        /// Build page layout using initialized views from `Initialize` method.
        /// </summary>
        protected virtual void BuildLayout()
        {
            // Added first, so the grid fills the root and lies beneath the overlays added later.
            ProtectedRootRelativeLayout.Children.Add(_rootGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            if (_hasLoadingIndicator)
            {
                // Bounds come from an expression that extends the overlay by the safe area, and
                // adding it after the grid draws it on top.
                ProtectedRootRelativeLayout.Children.Add(LoadingIndicatorRelativeLayout, () => GetRectangleForLoadingIndicatorRelativeLayout());
            }

            Content = ProtectedRootRelativeLayout;

            Subviews.ForEach(subview => subview.BuildLayout());
        }

        /// <summary>
        /// Call all subviews ApplyStyles methods to prepare them object.
        /// </summary>
        protected virtual void ApplyStyles()
        {
            if (_hasLoadingIndicator)
            {
               // The label exists only when the loading indicator was created.
               _loadingIndicatorMessage.SetStyle(AppResources.Styles.LoadingIndicatorLabelStyle);
            }

            Subviews.ForEach(subview => subview.ApplyStyles());
        }

        /// <summary>
        /// Set `BindingContext` properties according to its type.
        /// </summary>
        protected virtual void SetContext()
        {
            // Bindings made in AddBindings name plain paths, so they resolve against this view
            // model.
            BindingContext = ViewModel;

            if (_hasLoadingIndicator)
            {
                LoadingIndicatorFrame.BindingContext = ViewModel;
            }

            // Only subviews implementing IModeledBaseView receive SetContext.
            Subviews.OfType<IModeledBaseView>().ForEach(subview => subview.SetContext());
        }

        /// <summary>
        /// Set necessary bindings between `ContentView/BasePage` and `ViewModel`. This methods is called on `OnAppearing`.
        /// Use `SetBindings`.
        /// </summary>
        [Obsolete("Use SetBindings instead")]
        protected virtual void AddBindings()
        {
            // Although marked obsolete, OnAppearing still calls this on every appearance and
            // RemoveBindings undoes it on disappearance. IsBusy follows the view model's IsLoading
            // path.
            this.SetBinding(IsBusyProperty, nameof(IsLoading));

            if (_hasLoadingIndicator)
            {
                // Message text and overlay visibility track the view model, so the overlay shows
                // whenever the view model's IsLoading is true.
                _loadingIndicatorMessage.SetBinding(Label.TextProperty, nameof(ViewModel.LoadingIndicatorText));
                LoadingIndicatorRelativeLayout.SetBinding(IsVisibleProperty, nameof(ViewModel.IsLoading));

                this.SetBinding(IsLoadingProperty, nameof(ViewModel.IsLoading));
            }

            if (_hasNavigationBar)
            {
                // The change lands in OnPropertyChanged, which resizes grid row 0.
                this.SetBinding(NavigationBarHeightProperty, nameof(NavigationBarHeight));
            }

            if (HasFooterBar)
            {
                this.SetBinding(FooterBarHeightProperty, nameof(FooterBarHeight));
            }

            Subviews.ForEach(subview => subview.AddBindings());
        }

        /// <summary>
        /// Remove all bindings and subscriptions between `ContentView/BasePage` and `ViewModel`. This methods is called on `OnDisappearing`.
        /// </summary>
        [Obsolete("There's no need to call this")]
        protected virtual void RemoveBindings()
        {
            // Removes in reverse order to AddBindings: subviews first, then the page's own
            // bindings.
            Subviews.ForEach(subview => subview.RemoveBindings());

            if (_hasLoadingIndicator)
            {
                RemoveBinding(IsLoadingProperty);
                LoadingIndicatorRelativeLayout.RemoveBinding(IsVisibleProperty);
                _loadingIndicatorMessage.RemoveBinding(Label.TextProperty);
            }

            if (_hasNavigationBar)
            {
                RemoveBinding(NavigationBarHeightProperty);
            }

            if (HasFooterBar)
            {
                RemoveBinding(FooterBarHeightProperty);
            }

            RemoveBinding(IsBusyProperty);
        }

        /// <summary>
        /// Trigger when device orientation changed. Can be rewrited for custom page usage.
        /// </summary>
        /// <param name="orientation">Current device orientation.</param>
        protected virtual void OnOrientationChanged(PageOrientation orientation)
        {
            // Storing the orientation on the view model lets OnSizeAllocated skip the call when
            // the orientation is unchanged.
            ViewModel.Orientation = orientation;
            Subviews.ForEach(subview => subview.OnOrientationChanged(orientation));

            // A created dialog view is updated even while closed, since it is kept for reuse.
            _dialogView?.OnOrientationChanged(orientation);

            if (_hasNavigationBar)
            {
                // The bar's height is read again because it may differ between orientations.
                _rootGrid.RowDefinitions[0].Height = NavigationBar.Height;
            }

            if (_hasLoadingIndicator)
            {
                // Resetting the bounds constraint makes the overlay recompute its rectangle from
                // the current size and safe area.
                RelativeLayout.SetBoundsConstraint(LoadingIndicatorRelativeLayout, BoundsConstraint.FromExpression(() => GetRectangleForLoadingIndicatorRelativeLayout(), null));
                LoadingIndicatorRelativeLayout.ForceLayout();
            }
        }

        protected virtual void OnAppResume()
        {
            ViewModel?.OnAppResume();
        }

        /// <summary>
        /// Closes an opened dialog, otherwise asks the `ViewModel` to go back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true in both branches keeps the platform from handling back; the page
            // either closes its dialog or lets the view model navigate.
            if (_isDialogOpened)
            {
                CloseDialog();
                return true;
            }

            ViewModel?.Back();
            return true;
        }

        #endregion

        #region Overrided event methods

        /// <summary>
        /// Called when the page size is allocated. Detects orientation changes.
        /// </summary>
        /// <param name="width">Screen width in pts.</param>
        /// <param name="height">Screen height in pts.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            var pageSize = new Size(width, height);

            // Zero sizes and repeated sizes are ignored. For 375 x 812, width < height gives
            // Portrait; for 812 x 375 it gives LandscapeLeft, and a square size also counts as
            // LandscapeLeft.
            if (!pageSize.IsZero && pageSize != PageSize)
            {
                PageSize = pageSize;

                var currentOrientation = width < height ? PageOrientation.Portrait : PageOrientation.LandscapeLeft;

                if (ViewModel.Orientation != currentOrientation)
                {
                    OnOrientationChanged(currentOrientation);
                }
            }
        }

        /// <summary>
        /// Called when view is about to be shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Bindings are rebuilt on each appearance before the view model's OnAppearing runs.
            AddBindings();

            ViewModel.OnAppearing();

            InputAdjustNothing = _adjustNothing;
        }

        /// <summary>
        /// Called when view is about to be hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Bindings are dropped before the toast handling and the base call.
            RemoveBindings();

            // When navigating back the toast is hidden with null; otherwise the second-to-last
            // stack entry is passed, e.g. index 1 in a stack of three pages.
            if (Nav.IsNavigatingBack)
            {
                ToastView.HideToast(null);
            }
            else
            {
                var navStack = Nav.Instance.NavigationStack;
                if (navStack.Count > 1)
                {
                    //Close toast if nav stack contains toast page
                    ToastView.HideToast(navStack[navStack.Count - 2]);
                }
            }

            base.OnDisappearing();

            // A full garbage collection is forced every time a page disappears.
            GC.Collect();
        }

        /// <summary>
        /// Called when view is changing property. Observes the navigation bar height, footer bar height and loading state.
        /// </summary>
        /// <param name="propertyName">Changed property key string.</param>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == NavigationBarHeightProperty.PropertyName)
            {
                // The bound height is truncated to int for the bar, and row 0 then takes the bar's
                // resulting Height rather than the bound value.
                NavigationBar.InvalidateHeight((int)NavigationBarHeight);
                _rootGrid.RowDefinitions[0].Height = new GridLength(NavigationBar.Height, GridUnitType.Absolute);
            }
            else if (propertyName == FooterBarHeightProperty.PropertyName)
            {
                _rootGrid.RowDefinitions[2].Height = new GridLength(FooterBarHeight, GridUnitType.Absolute);
            }
            else if (propertyName == IsLoadingProperty.PropertyName)
            {
                if (_hasLoadingIndicator && IsLoading)
                {
                    // Laying out again when loading starts makes the overlay pick up the current
                    // bounds before it shows.
                    LoadingIndicatorRelativeLayout.ForceLayout();
                }
            }
        }
        #endregion

        #region Dialog methods

        /// <summary>
        /// Prepares a dialog without showing it; a null view, or a call while a dialog is open,
        /// does nothing. The view runs Initialize, BuildLayout, ApplyStyles and then SetContext,
        /// and dialog views get CloseDialog as their close action.
        /// </summary>
        public void CreateDialog(BaseView view)
        {
            if(view == null)
            {
                return;
            }

            lock (_dialogOpenedLock)
            {
                if (_isDialogOpened)
                {
                    return;
                }
            }

            // The new view replaces any earlier one; OpenDialog must follow for it to appear.
            _dialogView = view;
            _dialogView.Initialize();
            _dialogView.BuildLayout();
            _dialogView.ApplyStyles();

            (_dialogView as IModeledBaseView)?.SetContext();

            (_dialogView as IDialogView)?.SetCloseDialogAction(CloseDialog);

            // The shared recognizer is created once and added to each new dialog view.
            _dialogView.GestureRecognizers.Add(_dialogOutsideTap = _dialogOutsideTap ?? new TapGestureRecognizer());
        }

        /// <summary>
        /// The flag is set under the lock before any UI work, so a second call returns early. If no
        /// dialog was created, the flag still becomes true and nothing is shown until CloseDialog
        /// clears it.
        /// </summary>
        public void OpenDialog()
        {
            lock (_dialogOpenedLock)
            {
                if (_isDialogOpened)
                {
                    return;
                }
                _isDialogOpened = true;
            }

            if (_dialogView != null)
            {
                // Dialog views get their own appearing hook; other views get AddBindings instead.
                if (_dialogView is IDialogView dialogView)
                {
                    dialogView.OnAppearing();
                }
                else
                {
                    _dialogView.AddBindings();
                }


                // A new container is built on each open, covering the page with the shadow colour;
                // tapping it closes the dialog through a ThreadSafeCommand.
                _dialogContainerLayout = new StackLayout
                {
                    BackgroundColor = AppResources.Colors.ShadowTransparent,

                    Children =
                    {
                        _dialogView
                    },

                    GestureRecognizers =
                    {
                        new TapGestureRecognizer
                        {
                            Command = new ThreadSafeCommand(() => CloseDialog(), 300)
                        }
                    }
                };

                // Added last so it sits above the grid and fills the root layout.
                ProtectedRootRelativeLayout.Children.Add(_dialogContainerLayout,
                        widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                        heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

                if (_hasLoadingIndicator)
                {
                    // The loading overlay is raised above the dialog, so a loading state stays
                    // visible over an open dialog.
                    ProtectedRootRelativeLayout.RaiseChild(LoadingIndicatorRelativeLayout);
                }
            }
        }

        /// <summary>
        /// Mirrors OpenDialog: returns if nothing is open, runs the view's disappearing hook or
        /// RemoveBindings, removes the container, and clears the flag last under the lock.
        /// </summary>
        public void CloseDialog()
        {
            lock (_dialogOpenedLock)
            {
                if (!_isDialogOpened)
                {
                    return;
                }
            }

            if (_dialogView != null)
            {
                if (_dialogView is IDialogView dialogView)
                {
                    dialogView.OnDisappearing();
                }
                else
                {
                    _dialogView.RemoveBindings();
                }

                // The container is only removed if it is a child of the root.
                if (ProtectedRootRelativeLayout.Children.Contains(_dialogContainerLayout))
                {
                    ProtectedRootRelativeLayout.Children.Remove(_dialogContainerLayout);
                }
            }

            lock (_dialogOpenedLock)
            {
                _isDialogOpened = false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Grows the root's bounds by the safe area on every side: a 375 x 734 root with insets top
        /// 44 and bottom 34 gives x 0, y -44, width 375, height 812.
        /// </summary>
        private Rectangle GetRectangleForLoadingIndicatorRelativeLayout()
        {
            return new Rectangle(-SafeArea.Left, -SafeArea.Top,
                ProtectedRootRelativeLayout.Width + SafeArea.Left + SafeArea.Right,
                ProtectedRootRelativeLayout.Height + SafeArea.Top + SafeArea.Bottom);
        }

        #endregion
    }
}
