/*
 * Renders an ExtendedSearchBar by restyling parts of the platform search view, found through their
 * android:id resource names: the input field, the plate behind it, and the clear and search icons.
 * All work happens when the element is attached: backgrounds are made transparent, icons are
 * replaced, a border shape is built when a corner radius or border width is set, and a length
 * filter is added. On narrow tablets the width request is also reduced once per element.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views.InputMethods;
using Android.Widget;
using System.Runtime.CompilerServices;
using Common.UI.CustomControls;
using Common.UI.Droid.Extensions;
using Common.UI.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Common.UI.Droid.CustomControlRenderers
{
    public class ExtendedSearchBarRenderer : SearchBarRenderer
    {
        #region Constructors

        public ExtendedSearchBarRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Remembers which elements already had their width reduced; the weak table does not keep
        /// elements alive, and a renderer created again for the same element does not shrink it
        /// twice.
        /// </summary>
        private static readonly ConditionalWeakTable<SearchBar, object> ShrunkElements =
            new ConditionalWeakTable<SearchBar, object>();

        #endregion Constructors

        #region Properties

        private ExtendedSearchBar ExtendedSearchBar => (ExtendedSearchBar) Element;

        #endregion Properties

        #region Overrides of SearchBarRenderer

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            // Plain text input, with no number or other class.
            Control.SetInputType(InputTypes.ClassText);

            var editText = GetInputEditText();
            editText.SetBackgroundColor(Android.Graphics.Color.Transparent);
            editText.SetHintTextColor(Android.Graphics.Color.Rgb(128, 128, 128));
            editText.ImeOptions = ImeAction.FlagNoExtractUi;
            // Top padding is 10 on phones and 2 on any other idiom.
            editText.SetPadding(0, Device.Idiom == TargetIdiom.Phone ? 10 : 2, 0, 0);

            // search_plate is the view behind the input; its background is cleared along with the
            // input's own.
            int plateId = Control.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
            var plate = Control.FindViewById(plateId);
            plate.SetBackgroundColor(Android.Graphics.Color.Transparent);

            // Icons are replaced only when the element provides one.
            if (ExtendedSearchBar.CancelIcon != null)
            {
                var clearText = Control.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
                ImageView clearIcon = Control.FindViewById(clearText) as ImageView;
                clearIcon.SetSource(ExtendedSearchBar.CancelIcon);
            }

            if (ExtendedSearchBar.SearchIcon != null)
            {
                var id = Control.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                var searchIcon = Control.FindViewById(id) as ImageView;
                searchIcon.SetSource(ExtendedSearchBar.SearchIcon);
            }

            // Narrow tablets under 1000 px shrink a set width request by 70, once per element.
            if (Device.Idiom == TargetIdiom.Tablet && Resources.DisplayMetrics.WidthPixels < 1000
                && Element.WidthRequest > 70 && !ShrunkElements.TryGetValue(Element, out _))
            {
                ShrunkElements.Add(Element, new object());
                Element.WidthRequest -= 70;
            }

            if (ExtendedSearchBar.CornerRadius > 0 || ExtendedSearchBar.BorderWidth > 0)
            {
                using (var shape = new GradientDrawable())
                {
                    // The element color moves into the shape and the element background becomes
                    // transparent, so only the shaped background shows that color.
                    var bgColor = ExtendedSearchBar.BackgroundColor.ToAndroid();
                    ExtendedSearchBar.BackgroundColor = Xamarin.Forms.Color.Transparent;
                    shape.SetColor(bgColor);
                    // The radius and stroke width are given in dp and converted to pixels.
                    if (ExtendedSearchBar.CornerRadius > 0)
                        shape.SetCornerRadius(DimensionHelper.DpToPx(ExtendedSearchBar.CornerRadius));
                    if (ExtendedSearchBar.BorderWidth > 0)
                        shape.SetStroke(DimensionHelper.DpToPx((int)ExtendedSearchBar.BorderWidth),
                            ExtendedSearchBar.BorderColor.ToAndroid());
                    Control.Background = shape;
                }
            }

            SetMaxLength();
        }

        #endregion Overrides of SearchBarRenderer

        #region Private methods

        /// <summary>
        /// Looks up the search view's inner EditText by its platform resource name.
        /// </summary>
        private Android.Widget.EditText GetInputEditText()
        {
            int searchSrcTextId =
                Control.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
            return Control.FindViewById<Android.Widget.EditText>(searchSrcTextId);
        }

        /// <summary>
        /// Replaces any filters on the input with a single length filter of MaxLength characters.
        /// </summary>
        private void SetMaxLength()
        {
            var editText = GetInputEditText();
            editText?.SetFilters(new IInputFilter[] {new InputFilterLengthFilter(ExtendedSearchBar.MaxLength)});
        }

        #endregion Private methods
    }
}
