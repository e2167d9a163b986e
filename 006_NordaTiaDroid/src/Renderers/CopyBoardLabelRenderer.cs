/*
 * Renders an EmployeeExtendedLabel as an Android TextView whose text can be selected and copied
 * when UseCopyBoard is set. In that case the selection callback trims the context menu to Copy
 * alone, and the insertion callback refuses to open its menu. Otherwise selection is turned off
 * and the selection callback is removed.
 */
using Android.Content;
using NordaTia.Views.EmployeeDetails;
using System;
using Android.Views;
using Common.UI.Droid.CustomControlRenderers;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;


namespace NordaTia.Droid.Renderers
{
    public class CopyBoardLabelRenderer : ExtendedLabelRenderer
    {
        /// <summary>
        /// This hard cast throws if the element is a Label of another type, and yields null when no
        /// element is set.
        /// </summary>
        protected EmployeeExtendedLabel ExtendedLabel => (EmployeeExtendedLabel)Element;

        public CopyBoardLabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            // Creates the TextView only for the first element, before base.OnElementChanged runs.
            if (e.NewElement != null
                && Control == null)
            {
                SetNativeControl(new Android.Widget.TextView(Context));
            }

            base.OnElementChanged(e);

            if (ExtendedLabel != null)
            {
                var control = Control;
                if (ExtendedLabel.UseCopyBoard)
                {
                    control.SetTextIsSelectable(true);
                    control.CustomSelectionActionModeCallback = new CustomSelectionActionModeCallback();
                    control.CustomInsertionActionModeCallback = new CustomInsertionActionModeCallback();
                    // A selectable TextView can take focus, and this keeps the soft keyboard from
                    // opening when it does.
                    control.ShowSoftInputOnFocus = false;
                    control.SetPadding(0, 0, 0, 0);

                    // Together with the zero padding, this removes the default background so the
                    // text sits flush.
                    control.SetBackground(null);
                }
                else
                {
                    control.SetTextIsSelectable(false);
                    control.CustomSelectionActionModeCallback = null;
                }
            }
        }
    }


    public class CustomSelectionActionModeCallback : Java.Lang.Object, ActionMode.ICallback
    {
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            // Returning false leaves the click to the TextView's own handling, so Copy still
            // works.
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Returning true lets the selection action mode start.
            return true;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {
        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            try
            {
                // Pruefung auf Menüpunkt 'CopyToClipboard'
                var options = menu.FindItem(Android.Resource.Id.Copy);
                // If Copy is in the menu, the menu is cleared and Copy is re-added with the same
                // id and title, so it is the only entry. If Copy is absent, the menu is left
                // unchanged.
                if (options != null)
                {
                    var ssc = options.TitleFormatted;
                    menu.Clear();
                    menu.Add(0, Android.Resource.Id.Copy, 0, ssc);
                }
            }
            catch (Exception)
            {
            }
            // Even after a caught exception, this returns true so the action mode still shows.
            return true;
        }
    }

    public class CustomInsertionActionModeCallback : Java.Lang.Object, ActionMode.ICallback
    {
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            // Returning false cancels the insertion action mode, so no paste menu appears.
            return false;
        }

        public void OnDestroyActionMode(ActionMode mode)
        {

        }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }
    }
}
