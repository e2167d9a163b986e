/*
 * Uses RecycleElement caching and adds a bindable IsDragEnabled flag, off by default, and a plain
 * IsEditable flag. This class reads neither.
 */
using Common.Helpers;
using Core.Extensions;

namespace Common.UI.CustomControls
{
  public class DraggableExtendedListView : ExtendedListView
  {
    public static readonly Xamarin.Forms.BindableProperty IsDragEnabledProperty = BindingHelper.Create<DraggableExtendedListView, bool>(nameof(IsDragEnabled), false);

    public bool IsEditable { get; set; }

    public bool IsDragEnabled
    {
      get => (bool)GetValue(IsDragEnabledProperty);
      set => SetValue(IsDragEnabledProperty, value);
    }

    public DraggableExtendedListView() : base(Xamarin.Forms.ListViewCachingStrategy.RecycleElement, false)
    {
    }
  }
}
