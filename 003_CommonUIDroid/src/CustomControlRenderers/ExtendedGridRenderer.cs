/*
 * Renders a Forms Grid through a GridView control and copies the grid's ClassId into the native
 * ContentDescription, once when an element is attached and again each time ClassId changes.
 */
using Android.Content;
using Android.Widget;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedGridRenderer : ViewRenderer<Grid, GridView>
    {
        #region Constructors
        public ExtendedGridRenderer(Context context) : base(context) { }
        #endregion
        #region Overrides methods
        protected override void OnElementChanged(ElementChangedEventArgs<Grid> e)
        {
            base.OnElementChanged(e);
            // With no new element there is nothing to copy, as when the renderer is being
            // detached.
            if (e.NewElement != null)
            {
                ContentDescription = e.NewElement.ClassId;
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Xamarin.Forms.Element.ClassIdProperty.PropertyName)
            {
                ContentDescription = Element.ClassId;
            }
        }
        #endregion
    }
}
