/*
 * Extends Label with a bindable style that is applied on assignment and an optional cap on
 * measured width. Setting Style goes through OnPropertyChanged to the SetStyle extension. Setting
 * MaxWidth forces a new measure so that OnMeasure can clamp the result.
 */
using System;
using Common.Helpers;
using Common.Resources;
using System.Windows.Input;
using Common.UI.Extensions;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
  public class ExtendedLabel : Label
  {
    public static readonly BindableProperty StyleProperty = BindingHelper.Create<ExtendedLabel, AppResources.LabelStyle>(nameof(Style), new AppResources.LabelStyle());
    public static readonly BindableProperty UnderlinedProperty = BindingHelper.Create<ExtendedLabel, bool>(nameof(Underlined), false);
    public static readonly BindableProperty ClickCommandProperty = BindingHelper.Create<ExtendedLabel, ICommand>(nameof(ClickCommand), null);
    public static readonly BindableProperty MaxRowCountProperty = BindingHelper.Create<ExtendedLabel, int>(nameof(MaxRowsCount), 1);
    double? _maxWidth;

    public ExtendedLabel()
    {
      MaxRowsCount = 1;
    }

    public AppResources.LabelStyle Style 
    { 
      // The getter is private, so outside code can assign a style but cannot read it back.
      private get => (AppResources.LabelStyle) GetValue(StyleProperty);
      set => SetValue(StyleProperty, value);
    }
    public bool Underlined
    {
      get => (bool)GetValue(UnderlinedProperty);
      set => SetValue(UnderlinedProperty, value);
    }

    /// <summary>
    /// OBSOLETE: Use Label.MaxLines instead. 
    /// </summary>
    [Obsolete("Use Label.MaxLines instead.")]
    public int MaxRowsCount
    {
      get => (int)GetValue(MaxRowCountProperty);
      set => SetValue(MaxRowCountProperty, value);
    }

    public bool Clickable { get; set; }

    ICommand ClickCommand
    {
      get => (ICommand)GetValue(ClickCommandProperty);
      set => SetValue(ClickCommandProperty, value);
    }

    public double? MaxWidth
    {
      get => _maxWidth;
      set
      {
        // The measure is invalidated only when the cap actually changes, including a change to or
        // from null.
        if (_maxWidth != value)
        {
          _maxWidth = value;
          InvalidateMeasure();
        }
      }
    }
    
    protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
    {
      var sizeRequest = base.OnMeasure(widthConstraint, heightConstraint);
      
      // Example: the base measures 300 wide and MaxWidth is 200, so both the minimum and requested
      // widths become 200 while the heights stay as measured. A MaxWidth of 400 leaves the width
      // at 300.
      if (MaxWidth.HasValue)
      {
        sizeRequest = new SizeRequest
        {
          Minimum = new Size(Math.Min(sizeRequest.Minimum.Width, MaxWidth.Value), sizeRequest.Minimum.Height),
          Request = new Size(Math.Min(sizeRequest.Request.Width, MaxWidth.Value), sizeRequest.Request.Height)
        };
      }

      return sizeRequest;
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
      base.OnPropertyChanged(propertyName);

      // Each new Style value is pushed onto the label through SetStyle as soon as it is assigned.
      if (propertyName == StyleProperty.PropertyName)
        this.SetStyle(Style);
    }
  }
}
