/*
 * Provides a composite base for custom views: each lifecycle call (initialize, bindings, layout,
 * styles, orientation, dispose) does its own work and is then passed on to every view in Subviews.
 * Subclasses register child views there and call base, which keeps the whole tree in step. The
 * generic variant exposes the binding context typed as its view model.
 */
using System.Collections.Generic;
using Core.Helpers;
using Common.UI.Interfaces;
using Common.ViewModels;
using Xamarin.Forms;
using Common.Enums;
using Common.UI.CustomControls;
using static Common.Resources.AppResources;
using System;
using Common.Infrastructure.Extensions;
using Core.Extensions;
using System.Runtime.CompilerServices;

namespace Common.UI.Views
{
    public abstract class BaseView<TViewModel> : BaseView
        where TViewModel : BaseViewModel
    {
		public TViewModel ViewModel
        {
            // Returns null when the binding context is missing or of another type, because the
            // cast uses as.
            get => BindingContext as TViewModel;
            set => BindingContext = value;
        }
    }

	public abstract class BaseView : ContentView, IBaseView, IDisposable
	{
        protected readonly IList<BaseView> Subviews;

		protected BaseView()
		{
			Subviews = new List<BaseView>();
		}

		public virtual void Initialize()
		{
			Subviews.ForEach(subview => subview.Initialize());
		}

		public virtual void SetBindings()
		{
			Subviews.ForEach(subview => subview.SetBindings());
		}

		public virtual void BuildLayout()
		{
			Subviews.ForEach(subview => subview.BuildLayout());
		}

		public virtual void ApplyStyles()
		{
			BackgroundColor = Color.Transparent;
			Subviews.ForEach(subview => subview.ApplyStyles());
		}

		public virtual void AddBindings()
		{
			Subviews.ForEach(subview => subview.AddBindings());
		}

		public virtual void RemoveBindings()
		{
			Subviews.ForEach(subview => subview.RemoveBindings());
		}

		public virtual void OnOrientationChanged(PageOrientation orientation)
		{
			Subviews.ForEach(subview => subview.OnOrientationChanged(orientation));
		}
		
		public virtual void Dispose()
		{
			// Children are disposed before the list is emptied, so a second Dispose has nothing
			// left to pass on.
			Subviews.ForEach(x => x.Dispose());
			Subviews.Clear();
		}
	}
}
