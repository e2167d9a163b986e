/*
 * A Frame that starts with no shadow and a transparent border, plus a CustomCorners value this
 * class only stores.
 */
using Common.Helpers;
using Common.Resources;
using Microsoft.AppCenter.Crashes;
using Common.UI.Enums;
using Xamarin.Forms;

namespace Common.UI.CustomControls
{
  public class ExtendedFrame : Frame
  {
    public ExtendedFrame()
    {
      HasShadow = false;
      BorderColor = Color.Transparent;
    }

    public (ViewCorner, double)? CustomCorners { get; set; }
  }
}
