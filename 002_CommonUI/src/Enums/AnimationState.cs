namespace Common.UI.Enums
{
    public enum AnimationState
    {
        /// <summary>
        /// Behavior is enabled and animation of appearing of all items is enabled
        /// </summary>
        EnabledAll,

        /// <summary>
        /// Undocumented value placed between the documented states, so ordinal values of later
        /// members depend on it.
        /// </summary>
        AnimationAll,

        /// <summary>
        /// Behavior is enabled but animation is disabled for part of all items
        /// </summary>
        EnabledPart,

        AnimationPart,

        /// <summary>
        /// All behaviors are disabled
        /// </summary>
        Disabled
    }
}
