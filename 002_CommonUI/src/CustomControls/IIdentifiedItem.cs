namespace Common.UI.CustomControls
{
    /// <summary>
    /// An item that has an identifier.
    /// </summary>
    public interface IIdentifiedItem
    {
        /// <summary>
        /// Identifier of the item; read-only through this contract.
        /// </summary>
        long Id { get; }
    }
}
