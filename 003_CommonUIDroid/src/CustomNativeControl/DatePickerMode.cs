namespace Common.UI.Droid.CustomNativeControl
{
    /// <summary>
    /// Defines a type of date picker.
    /// </summary>
    public enum DatePickerMode
    {
        /// <summary>
        /// Time.
        /// </summary>
        Time,

        /// <summary>
        /// Date.
        /// </summary>
        Date,

        /// <summary>
        /// Date and time.
        /// </summary>
        DateAndTime,

        /// <summary>
        /// Count down timer.
        /// </summary>
        CountDownTimer
    }
}
