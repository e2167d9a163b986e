/*
 * Lets the user pick one color from a supplied list in a reusable Android dialog holding a number
 * picker, then writes the choice into a model. Call SetColorOptions before ShowPicker: it stores
 * the options and sizes the picker to them. ShowPicker remembers the model and callback,
 * preselects the model's current color and opens the dialog. OK copies the chosen color into the
 * model and runs the callback; Cancel leaves the model unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Common.Droid;
using Common.UI.CustomControls.ColorPicker.Abstract;
using Common.UI.CustomControls.ColorPicker.Models;

namespace Common.UI.Droid.CustomControlRenderers.ColorPicker
{
    public class ColorPickerService : IColorPickerService
    {
        #region Private Fields

        private NumberPicker _picker;
        private AlertDialog.Builder _builder;
        private AlertDialog _dialog;
        private IDictionary<int, ExtendedColor> _colorOptions;
        /// <summary>
        /// Set by ShowPicker and cleared by either button, so it only refers to a model while the
        /// dialog is open.
        /// </summary>
        private IColorSelectableModel _currentColorModel;
        private Action _onDoneAction;

        #endregion

        #region Constructors

        public ColorPickerService()
        {
            _picker = new NumberPicker(MainApplication.GetCurrentActivity());
            // Blocking descendant focus keeps the picker's inner text field from taking focus, so
            // values are chosen by scrolling rather than typing.
            _picker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            _builder = new AlertDialog.Builder(MainApplication.GetCurrentActivity());
            _builder.SetView(_picker);
            _builder.SetPositiveButton(
                Resource.String.color_picker_dlg_ok,
                (sender, e) =>
                {
                    // Restores the default title, since SetPickerTitle may have replaced it for
                    // this showing.
                    _dialog.SetTitle(Resource.String.color_picker_dlg_title);
                    // The picker value is used as a dictionary key, so keys must run 0 to Count-1
                    // in display order; with three options keyed 0, 1 and 2, value 2 picks the
                    // third.
                    _currentColorModel.Color = _colorOptions[_picker.Value].Color;
                    _currentColorModel = null;
                    _onDoneAction?.Invoke();
                });
            _builder.SetNegativeButton(
                Resource.String.color_picker_dlg_cancel,
                (sender, e) =>
                {
                    _dialog.SetTitle(Resource.String.color_picker_dlg_title);
                    _currentColorModel = null;
                });
            _dialog = _builder.Create();
        }

        #endregion

        #region IColorPickerService implementation

        public void SetColorOptions(IDictionary<int, ExtendedColor> options)
        {
            _colorOptions = options;
            _picker.MinValue = 0;
            _picker.MaxValue = _colorOptions.Count - 1;
            _picker.SetDisplayedValues(_colorOptions.Values.Select(item => item.ColorName).ToArray());
        }
        
        public void ShowPicker(IColorSelectableModel model, Action onDoneAction)
        {
            _currentColorModel = model;
            _onDoneAction = onDoneAction;

            var selectedItem = _colorOptions.Values.FirstOrDefault(item => item.Color == _currentColorModel.Color);

            // A model color not found among the options falls back to the first entry; otherwise
            // OrderNumber is taken as that color's picker index.
            _picker.Value = selectedItem == null ? 0 : selectedItem.OrderNumber;
            _dialog.Show();
        }

        public void SetPickerTitle(string title)
        {
            _dialog.SetTitle(title);
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            if (_picker != null)
            {
                _picker.Dispose();
                _picker = null;
            }

            if (_builder != null)
            {
                _builder.Dispose();
                _builder = null;
            }

            if (_dialog != null)
            {
                _dialog.Dismiss();
                _dialog.Dispose();
                _dialog = null;
            }

            GC.Collect();
        }

        #endregion
    }
}
