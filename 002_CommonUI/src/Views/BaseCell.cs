/*
 * Cell bases that keep a list of subviews and forward each lifecycle step of ExtendedCell to them.
 * Subviews is created in LazyInitCell just before the base runs Initialize, SetBindings,
 * BuildLayout and ApplyStyles, so the list exists when those overrides run. The generic variant
 * adds typed access to the binding context.
 */
using Common;
using Common.Enums;
using Common.UI.Enums;
using Common.Extensions;
using System.Collections.Generic;
using Common.UI.ViewModels;
using Common.UI.Views;
using Common.Resources;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
  /// <summary>
  /// Base table cell for MVVM UI patern. Exposes the binding context as a typed ViewModel.
  /// </summary>
  public abstract class BaseCell<TViewModel> : BaseCell where TViewModel : class
  {
    /// <summary>
    /// Null when BindingContext is unset or is not a TViewModel.
    /// </summary>
    protected TViewModel ViewModel => BindingContext as TViewModel;

    protected BaseCell() : base() { }
  }

  /// <summary>
  /// Base table cell for UI without MVVM.
  /// </summary>
  public abstract class BaseCell : ExtendedCell
  {
    protected List<BaseView> Subviews { get; private set; }

    protected BaseCell(object args = null) : base(args) { }

    public override void LazyInitCell()
    {
      // This must come before base.LazyInitCell, which calls the overrides below that iterate this
      // list. Because ExtendedCell's constructor calls LazyInitCell, this runs before derived
      // constructor bodies.
      Subviews = new List<BaseView>();

      base.LazyInitCell();
    }

    public override void Dispose()
    {
      Subviews.Clear();

      base.Dispose();
    }

    protected override void Initialize()
    {
      Subviews.ForEach(subview => subview.Initialize());
    }

    protected override void BuildLayout()
    {
      Subviews.ForEach(subview => subview.BuildLayout());
    }

    protected override void ApplyStyles()
    {
      base.ApplyStyles();

      Subviews.ForEach(subview => subview.ApplyStyles());
    }

    protected override void AddBindings()
    {
      base.AddBindings();

      Subviews.ForEach(subview => subview.AddBindings());
    }

    protected override void RemoveBindings()
    {
      // Subviews drop their bindings before the cell's own, the reverse of the order in
      // AddBindings.
      Subviews.ForEach(subview => subview.RemoveBindings());

      base.RemoveBindings();
    }

    protected override void OnOrientationChanged(PageOrientation orientation)
    {
      base.OnOrientationChanged(orientation);

      Subviews.ForEach(subview => subview.OnOrientationChanged(orientation));
    }
  }

  /// <summary>
  /// Swipable extended cell
  /// </summary>
  public class DraggableExtendedCell : SwipeableCell
  {
    public DraggableExtendedCell()
    {
    }
  }
}
