/*
 * Shows a person's first and last name in a word-wrapping label of up to four rows. The first
 * positive height reported is kept as a baseline, and the text is then set to the names joined by
 * a space; later name changes rebuild that form. When a size allocation differs from the baseline
 * by more than one unit, the text puts the last name on its own line.
 */
using System;

using Common.Helpers;
using Common.UI.CustomControls;

using Xamarin.Forms;

namespace NordaTia.Views.MyProfile
{
    public class UserNameLabel : ExtendedLabel
    {
        public static readonly BindableProperty FirstNameProperty = BindingHelper.Create<UserNameLabel, String>(
           "FirstName",
           String.Empty);

        public static readonly BindableProperty LastNameProperty = BindingHelper.Create<UserNameLabel, string>(
           "LastName",
           string.Empty);

        private double _initialHeight;

        public string FirstName
        {
            get => (string) GetValue(FirstNameProperty);
            set => SetValue(FirstNameProperty, value);
        }

        public string LastName
        {
            get => (string) GetValue(LastNameProperty);
            set => SetValue(LastNameProperty, value);
        }

        /// <summary>
        /// Zero means no baseline yet, so name changes leave Text untouched until a height arrives.
        /// </summary>
        private bool IsInitialized => _initialHeight > 0;

        public UserNameLabel()
        {
            MaxRowsCount = 4;

            LineBreakMode = LineBreakMode.WordWrap;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == HeightProperty.PropertyName && !IsInitialized)
            {
                _initialHeight = Height;

                Text = FirstName + " " + LastName;
            }

            if (propertyName == FirstNameProperty.PropertyName || propertyName == LastNameProperty.PropertyName)
            {
                if (IsInitialized)
                    Text = FirstName + " " + LastName;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Example: a baseline of 20 and an allocated height of 41 differ by 21, so the
            // two-line form is used; 20.5 would not be.
            var isWordWrapped = Math.Abs(_initialHeight - height) > 1;

            if (isWordWrapped)
                Text = FirstName + Environment.NewLine + LastName;
        }
    }
}
