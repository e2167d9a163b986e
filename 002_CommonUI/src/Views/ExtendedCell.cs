using System;
using Common.Enums;
using Common.Helpers;
using Common.UI.ViewModels;
using Core.Extensions;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

using Constants = Common.Resources.AppResources.Constants;

namespace Common.UI.CustomControls
{
  /// <summary>
  /// Base cell with supported property bindings and properties lifecycle.
  /// Subclasses should implement Initialize() and BuildLayout() methods. 
  /// You should not call base.BuildLayout() or base.Initialize().
  /// If you need to implement own binding logic you should override <see cref="SetBindings"/> method, but do not call base method.
  /// </summary>
  public abstract class ExtendedCell : ViewCell, IDisposable
  {
    public static readonly BindableProperty OrientationProperty = BindingHelper.Create<ExtendedListView, PageOrientation>(nameof(Orientation), PageOrientation.Portrait);
    /// <summary>
    /// A cell is no VisualElement: these name the view properties that cells bind on their subviews.
    /// </summary>
    public static readonly BindableProperty IsVisibleProperty = VisualElement.IsVisibleProperty;
    public static readonly BindableProperty OpacityProperty = VisualElement.OpacityProperty;
    protected readonly object Args;

    #region Bindable properties

    public PageOrientation Orientation
    {
      get => (PageOrientation)GetValue(OrientationProperty);
      set => SetValue(OrientationProperty, value);
    }
    #endregion Bindable properties

    /// <summary>
    /// Args is set before LazyInitCell so the lifecycle steps can read it. Those virtual steps run
    /// before any derived constructor body.
    /// </summary>
    protected ExtendedCell(object args = null)
    {
      Args = args;
      Height = Constants.CellHeight;
      LazyInitCell();
    }

    /// <summary>
    /// Order is Initialize, SetBindings, BuildLayout, ApplyStyles.
    /// </summary>
    public virtual void LazyInitCell()
    {
      Initialize();
      SetBindings();
      BuildLayout();
      ApplyStyles();
    }

    public virtual void Dispose()
    {
      View = null;
    }

    protected abstract void Initialize();

    protected abstract void BuildLayout();

    protected virtual void SetBindings()
    {
    }

    protected virtual void ApplyStyles()
    {
    }

    [Obsolete("Use SetBindings instead")]
    protected virtual void AddBindings()
    {
    }

    [Obsolete("Use SetBindings instead")]
    protected virtual void RemoveBindings()
    {
    }

    protected virtual void OnOrientationChanged(PageOrientation orientation)
    {
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
      base.OnPropertyChanged(propertyName);

      if (propertyName == OrientationProperty.PropertyName)
      {
        OnOrientationChanged(Orientation);
      }
    }


    /// <summary>
    /// Heights are shared with the view model. A RequestedHeight above -2 is adopted, for example
    /// 80 gives Height 80, and -1 also qualifies. At -2 or below, the cell's current Height is
    /// passed to the view model instead.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      if (BindingContext is BaseCellViewModel viewModel)
      {
        if (viewModel.RequestedHeight > -2)
        {
          Height = viewModel.RequestedHeight;
        }
        else
        {
          viewModel.SetRequestedHeight(Height, false);
        }
      }

    }

    /// <summary>
    /// Bindings are added on appearing and removed on disappearing. RemoveBindings runs before the
    /// base call, mirroring this order.
    /// </summary>
    protected override void OnAppearing()
    {
      base.OnAppearing();
      AddBindings();
    }

    protected override void OnDisappearing()
    {
      RemoveBindings();
      base.OnDisappearing();
    }
  }
}
