/*
 * Gives a view its own view model as binding context: SetContext creates a new TViewModel.
 * Whenever the context changes, each modeled subview gets a new model of its own through
 * SetContext, not the parent's.
 */
using System.Linq;
using Common.UI.Interfaces;
using Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Common.Enums;
using System;

namespace Common.UI.Views
{
	[Obsolete("Avoid using this for custom views. Subclass Xamarin Forms views instead and customize them via bindable properties. This is much more flexible approach.")]
	public abstract class ModeledBaseView<TViewModel> : BaseView, IModeledBaseView 
		where TViewModel : BaseViewModel, new()
	{
		public new TViewModel ViewModel
		{
			get { return base.BindingContext as TViewModel; }
			set { base.BindingContext = value; }
		}

		public BaseViewModel BaseModel => ViewModel;

		public virtual void SetContext()
		{
			ViewModel = new TViewModel();
		}

		public override void OnOrientationChanged(PageOrientation orientation)
		{
			// Needs a view model already set; the orientation is stored on it before the subviews
			// are told.
			ViewModel.Orientation = orientation;
			base.OnOrientationChanged(orientation);
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			Subviews.OfType<IModeledBaseView>().ForEach(x => x.SetContext());
		}
	}
}
