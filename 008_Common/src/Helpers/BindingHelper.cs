/*
 * Wraps the Xamarin.Forms BindableProperty.Create call so that a property is declared with a typed
 * default value and a typed change callback instead of object-typed arguments.
 */
using Xamarin.Forms;

namespace Common.Helpers
{
    public static class BindingHelper
    {
        #region Public methods

        public delegate void BindingPropertyChangedDelegate<in TDeclaringType, in TPropertyType>(TDeclaringType bindable, TPropertyType oldValue, TPropertyType newValue);

        // Create BindingProperty
        public static BindableProperty Create<TDeclaringType, TPropertyType>(string propertyName, TPropertyType defaultValue = default,
            BindingPropertyChangedDelegate<TDeclaringType, TPropertyType> propertyChanged = null, BindingMode defaultBindingMode = BindingMode.Default) where TDeclaringType : BindableObject
        {
            // Stays null when no callback is given, so the property is registered with no change
            // handler.
            BindableProperty.BindingPropertyChangedDelegate propertyChangedDelegate = null;
            if (propertyChanged != null)
            {
                // The adapter casts the untyped bindable and values back to the declared types, so
                // a null value only casts when TPropertyType is a reference or nullable type.
                propertyChangedDelegate = (bindable, oldValue, newValue) =>
                {
                    propertyChanged((TDeclaringType)bindable, (TPropertyType)oldValue, (TPropertyType)newValue);
                };
            }

            return BindableProperty.Create(propertyName, typeof(TPropertyType), typeof(TDeclaringType), defaultValue, defaultBindingMode, propertyChanged: propertyChangedDelegate);
        }

        #endregion
    }
}
