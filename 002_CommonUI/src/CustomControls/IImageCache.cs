namespace Common.UI.CustomControls
{
    /// <summary>
    /// Provides methods for managing the image cache.
    /// </summary>
    public interface IImageCache
    {
        /// <summary>
        /// Flushes the image cache.
        /// </summary>
        void Flush();
    }
}
