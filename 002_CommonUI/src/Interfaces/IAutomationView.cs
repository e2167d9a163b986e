namespace Common.UI.Interfaces
{
    /// <summary>
    /// A contract for views that are able to send tap events to inner controls
    /// from the Automation module.
    /// </summary>
    public interface IAutomationView
    {
        /// <summary>
        /// Name used to address this view from the Automation module.
        /// </summary>
        string OptionName { get; set; }
    }
}
