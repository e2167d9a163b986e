using System.ComponentModel;
using Android.Content;
using Android.Views;
using Common.UI.Droid.CustomControlRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(BadgeLabelRenderer))]

namespace Common.UI.Droid.CustomControlRenderers
{
    /// <summary>
    /// A Label with '.CircleBadge' can display the decimal numbers.
    /// </summary>
    public class BadgeLabelRenderer : LabelRenderer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BadgeLabelRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public BadgeLabelRenderer(Context context) : base(context) { }

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (!IsCircleBadge(e.NewElement))
            {
                return;
            }

            // This renderer is exported for every Label, so only labels with the CircleBadge
            // style class get the round badge background.
            Control.SetBackgroundResource(Resource.Drawable.badge_circle);
            Control.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical;

            // Width and Height are zero before layout, so on first attach this check usually does
            // nothing.
            if (Control.Width < Control.Height)
            {
                // Widening to the height keeps a short number such as "3" in a circle instead of
                // an oval.
                Control.SetWidth(Control.Height);
            }
        }

        /// <inheritdoc />
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only text changes re-check the width, and only labels narrower than tall are
            // widened.
            if (IsCircleBadge(Element) && e.PropertyName == Label.TextProperty.PropertyName && Control.Width < Control.Height)
            {
                Control.SetWidth(Control.Height);
            }
        }

        private static bool IsCircleBadge(Label label)
        {
            return label?.StyleClass != null && label.StyleClass.Contains("CircleBadge");
        }
    }
}
