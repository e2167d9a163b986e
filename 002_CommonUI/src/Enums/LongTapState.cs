namespace Common.UI.Enums
{
    /// <summary>
    /// The possible states of a gesture recognizer manifested in a <see cref="ICommand"/>'s parameter
    /// </summary>
    public enum LongTapState
    {
        /// <summary>
        /// Information from a gesture dictating the location at which the gesture occurred.
        /// </summary>
        Began,

        /// <summary>
        /// Information from a gesture dictating the path of the gesture.
        /// </summary>
        Changed,

        /// <summary>
        /// Information from a gesture dictating the completion of a gesture.
        /// </summary>
        Ended,

        /// <summary>
        /// Information from a gesture dictating that the gesture failed.
        /// </summary>
        Failed,
    }
}
