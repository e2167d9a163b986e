/*
 * Serves as an abstract carousel page base: it exposes pager, header, footer, loading and gradient
 * settings as bindable properties and drives derived pages through a fixed set of virtual hooks.
 * The constructor stores the args, hides the navigation bar, then calls Initialize, BuildLayout
 * and ApplyStyles in that order, so these hooks run from the base constructor before any derived
 * constructor body. Each appearance calls AddBindings after the base handler and each
 * disappearance calls RemoveBindings before it, so bindings are live only while the page is shown.
 * Dispose tears down disposable children and clears the page's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Core.Extensions;
using Common.Infrastructure.Extensions;
using Common.Resources;
using Common.UI.Extensions;
using Common.ViewModels;
using Xamarin.Forms;

namespace Common.UI.Pages
{
    public abstract class ExtendedCarouselPage : CarouselPage, IDisposable
    {
        #region Bindable Properties

        public static readonly BindableProperty GradientColorsProperty = BindingHelper.Create<GradientPage, IEnumerable<Color>>(nameof(GradientColors));

        public static readonly BindableProperty IsLoadingProperty = BindingHelper.Create<ExtendedCarouselPage, bool>(nameof(IsLoading));

        /// <summary>
        /// The pager starts visible, so a page has to turn it off explicitly.
        /// </summary>
        public static readonly BindableProperty IsPagerVisibleProperty = BindingHelper.Create<ExtendedCarouselPage, bool>(nameof(IsPagerVisible), true);

        public static readonly BindableProperty PagerItemColorProperty = BindingHelper.Create<ExtendedCarouselPage, Color>(nameof(PagerItemColor), Color.Default);

        public static readonly BindableProperty PagerMinimumWidthProperty = BindingHelper.Create<ExtendedCarouselPage, double>(nameof(PagerMinimumWidth));

        public static readonly BindableProperty PagerMaximumVisibleItemsProperty = BindingHelper.Create<ExtendedCarouselPage, int>(nameof(PagerMaximumVisibleItems));

        /// <summary>
        /// Only the bottom edge gets padding by default, with DeviceExtensions.OnDevice choosing 0
        /// or 17.
        /// </summary>
        public static readonly BindableProperty PagerPaddingProperty = BindingHelper.Create<ExtendedCarouselPage, Thickness>(nameof(PagerPadding), new Thickness(0, 0, 0, DeviceExtensions.OnDevice(0, 17)));

        public static readonly BindableProperty PagerXAlignProperty = BindingHelper.Create<ExtendedCarouselPage, TextAlignment>(nameof(PagerXAlign), TextAlignment.Center);

        public static readonly BindableProperty PagerYAlignProperty = BindingHelper.Create<ExtendedCarouselPage, TextAlignment>(nameof(PagerYAlign), TextAlignment.End);

        public static readonly BindableProperty SelectedPagerItemColorProperty = BindingHelper.Create<ExtendedCarouselPage, Color>(nameof(SelectedPagerItemColor), Color.Default);

        public static readonly BindableProperty PaggerHeightProperty = BindingHelper.Create<ExtendedCarouselPage, double>(nameof(PaggerHeight), 30);

        /// <summary>
        /// The default height depends on the device through DeviceExtensions.OnDevice, giving 44 or
        /// 66.
        /// </summary>
        public static readonly BindableProperty HeaderHeightProperty = BindingHelper.Create<ExtendedCarouselPage, double>(nameof(HeaderHeight),  DeviceExtensions.OnDevice(44d, 66d));

        public static readonly BindableProperty FooterHeightProperty = BindingHelper.Create<ExtendedCarouselPage, double>(nameof(FooterHeight), AppResources.Constants.CarouselPageFooterHeight);

        #endregion


        #region Public Properties

        public IEnumerable<Color> GradientColors
        {
            get => (IEnumerable<Color>)GetValue(GradientColorsProperty);
            set => SetValue(GradientColorsProperty, value);
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public bool IsPagerVisible
        {
            get => (bool)GetValue(IsPagerVisibleProperty);
            set => SetValue(IsPagerVisibleProperty, value);
        }

        public Color PagerItemColor
        {
            get => (Color)GetValue(PagerItemColorProperty);
            set => SetValue(PagerItemColorProperty, value);
        }

        public double PagerMinimumWidth
        {
            get => (double)GetValue(PagerMinimumWidthProperty);
            set => SetValue(PagerMinimumWidthProperty, value);
        }

        public int PagerMaximumVisibleItems
        {
            get => (int)GetValue(PagerMaximumVisibleItemsProperty);
            set => SetValue(PagerMaximumVisibleItemsProperty, value);
        }

        public Thickness PagerPadding
        {
            get => (Thickness)GetValue(PagerPaddingProperty);
            set => SetValue(PagerPaddingProperty, value);
        }

        public TextAlignment PagerXAlign
        {
            get => (TextAlignment)GetValue(PagerXAlignProperty);
            set => SetValue(PagerXAlignProperty, value);
        }

        public TextAlignment PagerYAlign
        {
            get => (TextAlignment)GetValue(PagerYAlignProperty);
            set => SetValue(PagerYAlignProperty, value);
        }

        public Color SelectedPagerItemColor
        {
            get => (Color)GetValue(SelectedPagerItemColorProperty);
            set => SetValue(SelectedPagerItemColorProperty, value);
        }

        public double PaggerHeight
        {
            get => (double)GetValue(PaggerHeightProperty);
            set => SetValue(PaggerHeightProperty, value);
        }

        public double HeaderHeight
        {
            get => (double)GetValue(HeaderHeightProperty);
            set => SetValue(HeaderHeightProperty, value);
        }

        public double FooterHeight
        {
            get => (double)GetValue(FooterHeightProperty);
            set => SetValue(FooterHeightProperty, value);
        }

        /// <summary>
        /// Constructor argument, set before Initialize runs so every hook can read it, and cleared
        /// by Dispose.
        /// </summary>
        protected object Args { get; private set; }

        /// <summary>
        /// Last size passed to OnSizeAllocated; it has zero width and height until the first layout
        /// pass, and Dispose resets it to zero.
        /// </summary>
        protected Size PageSize { get; private set; }

        #endregion


        #region Constructor

        /// <summary>
        /// The call order matters because Initialize has to create what BuildLayout arranges and
        /// ApplyStyles styles. These overrides run before the derived constructor's own body, so
        /// they cannot rely on anything that body sets.
        /// </summary>
        protected ExtendedCarouselPage(object args = null)
        {
            Args = args;
            NavigationPage.SetHasNavigationBar(this, false);
            Initialize();
            BuildLayout();
            ApplyStyles();
        }

        #endregion


        #region Overrides

        public virtual void Dispose()
        {
            // Children that implement IDisposable are disposed before the collection is cleared,
            // so the enumeration finishes before Children changes.
            Children.OfType<IDisposable>().ForEach(page => page.Dispose());
            Children.Clear();
            Args = null;
            PageSize = Size.Zero;
            GradientColors = null;
            // Setting BindingContext to null stops remaining bindings from resolving against the
            // old context.
            BindingContext = null;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            PageSize = new Size(width, height);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Bindings are attached after base handling on every appearance, pairing with
            // RemoveBindings in OnDisappearing so a page shown repeatedly holds no bindings while
            // hidden.
            AddBindings();
        }

        protected override void OnDisappearing()
        {
            // Bindings come off before base handling, and then a full garbage collection is forced
            // each time the page disappears.
            RemoveBindings();
            base.OnDisappearing();
            GC.Collect();
        }

        #endregion


        #region Virtual Methods

        protected virtual void Initialize()
        {
        }

        protected virtual void BuildLayout()
        {
        }

        protected virtual void ApplyStyles()
        {
            // The start colour is listed twice before the end colour, giving three stops; derived
            // overrides that call base receive this list.
            GradientColors = new List<Color> { AppResources.Colors.GradientStartBackground, AppResources.Colors.GradientStartBackground, AppResources.Colors.GradientEndBackground };
        }

        /// <summary>
        /// Runs on every appearance, so overrides should undo in RemoveBindings whatever they add
        /// here.
        /// </summary>
        protected virtual void AddBindings()
        {
        }

        protected virtual void RemoveBindings()
        {
        }

        #endregion
    }
}
