/*
 * Hosts a master-detail page whose detail page is created by reflection from a Type bound from the
 * view model. The constructor creates the master page, shares its view model with this page's view
 * model, and sets a placeholder detail. It then binds IsPresented two-way, the gesture flag and
 * the detail type. Each change of DetailPageType creates an instance of that type, applies any
 * pending restored state, reads the new page's ViewModel into the page view model and sets the
 * title. A null type, or a missing detail, logs out. SaveState captures both halves, while
 * RestoreState applies the master now and holds the detail state until the next detail page is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Common.Extensions;
using Common.Helpers;
using Common.Infrastructure.Extensions;
using Common.Infrastructure.PageRestore;
using Common.Infrastructure.PageRestore.Interfaces;
using Common.Services;
using Common.UI.ViewModels.Master;
using Xamarin.Forms;

namespace Common.UI.Pages.Master
{
    public class CrossCuttingMasterDetailPage<TViewModel, TMasterPage, TMasterViewModel> : BaseExtendedMasterDetailPage, IRestorablePage<CrossCuttingMasterDetailPage<TViewModel, TMasterPage, TMasterViewModel>.PageState>
        where TViewModel : CrossCuttingMasterDetailPageViewModel, new()
        where TMasterPage : CrossCuttingMasterPage<TMasterViewModel>, new()
        where TMasterViewModel : CrossCuttingMasterPageViewModel, new()
    {
        /// <summary>
        /// Set by RestoreState and cleared once it has been applied to a newly created detail page.
        /// If creating the page fails, the state stays pending for the next type.
        /// </summary>
        private object _detailPageState;

        public static readonly BindableProperty DetailPageTypeProperty =
            BindingHelper.Create<CrossCuttingMasterDetailPage<TViewModel, TMasterPage, TMasterViewModel>, Type>(nameof(DetailPageType));

        public Type DetailPageType
        {
            get => (Type) GetValue(DetailPageTypeProperty);
            set => SetValue(DetailPageTypeProperty, value);
        }

        public TViewModel ViewModel { get; set; }
        
        public CrossCuttingMasterDetailPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // In popover mode the master overlays the detail instead of sitting beside it.
            MasterBehavior = MasterBehavior.Popover;
            
            Initialize();
            BuildLayout();
            SetBindings();
            ApplyStyles();
            SetContext();
        }

        public PageState SaveState()
        {
            return new PageState
            {
                Master = Master.GetPageState(),
                Detail = Detail.GetPageState()
            };
        }

        /// <summary>
        /// Only the master state is applied now. The detail state is kept and applied to the next
        /// detail page that OnPropertyChanged creates.
        /// </summary>
        public void RestoreState(PageState state)
        {
            _detailPageState = state.Detail;
            Master.SetPageState(state.Master);
        }

        protected virtual void Initialize()
        {
            TMasterPage masterPage = new TMasterPage();
            TViewModel viewModel = new TViewModel
            {
                MasterViewModel = masterPage.ViewModel
            };

            ViewModel = viewModel;

            Master = masterPage;
            // This placeholder detail stays in place until DetailPageType first gets a non-null
            // value.
            Detail = new DetailPage<DetailPageViewModel>(true, false, false, true, false);
        }

        protected virtual void BuildLayout()
        {
        }
        
        protected virtual void ApplyStyles()
        {
        }

        protected virtual void SetContext()
        {
            BindingContext = ViewModel;
        }

        protected virtual void SetBindings()
        {
            this.SetBinding(IsPresentedProperty, nameof(ViewModel.IsPresented), BindingMode.TwoWay);
            // The gesture flag is bound to a property chosen per platform by OnPlatform, either
            // the custom flag or the built-in gesture property.
            this.SetBinding(DeviceExtensions.OnPlatform(IsCustomGestureEnabledProperty, IsGestureEnabledProperty, null), nameof(ViewModel.IsGestureEnabled));
            this.SetBinding(DetailPageTypeProperty, nameof(ViewModel.DetailPageType));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == DetailPageTypeProperty.PropertyName)
            {
                // A null type logs the user out. The current detail is kept, since an assigned
                // detail cannot be cleared.
                if (DetailPageType == null)
                {
                    ViewModel?.LogOut();
                    return;
                }

                // A failure here is tracked with the type name and the pending state, not
                // rethrown, and Detail keeps the previous page.
                try
                {
                    Detail = (Page) Activator.CreateInstance(DetailPageType);
                    if (_detailPageState != null)
                    {
                        Detail.SetPageState(_detailPageState);
                        _detailPageState = null;
                    }
                }
                catch (Exception e)
                {
                    var parameters = new Dictionary<string, string>
                    {
                        {nameof(DetailPageType), DetailPageType.FullName},
                        {nameof(_detailPageState), _detailPageState?.ToString()}
                    };

                    AnalyticsService.TrackError(e, parameters);
                }

                if (Detail != null)
                {
                    // The view model is read by reflection from a public property named ViewModel.
                    // When that property is missing or of another type, this gives null. After a
                    // failed creation it reads the previous detail.
                    ViewModel.DetailViewModel = Detail.GetType().GetProperty(nameof(ViewModel))?.GetValue(Detail) as DetailPageViewModel;

                    Title = ViewModel.DetailViewModel.GetPageName();
                }
                else
                {
                    ViewModel?.LogOut();
                }
            }
        }

        protected virtual void OnAppResume()
        {
            // Calls the detail page's non-public method with this same name, so a detail page can
            // react to the app resuming.
            Detail?.InvokeNonPublic(nameof(OnAppResume));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Master data is loaded first, then the master is told that its parent appeared, and
            // only then is the default page chosen.
            ViewModel.MasterViewModel.PopulateData();
            ViewModel.MasterViewModel.OnParentAppearing();
            ViewModel.MasterViewModel.NavigateDefaultPage();
        }

        protected override void OnDisappearing()
        {
            ViewModel.MasterViewModel.OnParentDisappearing();
            // Closes the menu through the two-way IsPresented binding, so it is not open when the
            // page is shown again.
            ViewModel.IsPresented = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Holds the master and detail states as untyped objects that are passed through to the
        /// pages unchanged.
        /// </summary>
        public class PageState
        {
            public object Master { get; set; }
            
            public object Detail { get; set; }
        }
    }
}
