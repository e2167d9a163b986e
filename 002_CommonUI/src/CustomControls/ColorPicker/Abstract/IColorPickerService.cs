/*
 * Disposable color picker set up with integer-keyed ExtendedColor options and a title, then shown
 * for an IColorSelectableModel item with an optional done action.
 */
using System;
using System.Collections.Generic;
using Common.UI.CustomControls.ColorPicker.Models;

namespace Common.UI.CustomControls.ColorPicker.Abstract
{
    public interface IColorPickerService : IDisposable
    {
        void SetColorOptions(IDictionary<int, ExtendedColor> options);
        void ShowPicker(IColorSelectableModel item, Action onDoneAction = null);
        void SetPickerTitle(string title);
    }
}
