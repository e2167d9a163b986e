/*
 * Plain data holder that pairs a numeric Id with a Name for a location.
 */
namespace Common.Models
{
    public class LocationModel
    {
        #region Properties

        public long Id { get; set; }

        public string Name { get; set; }

        #endregion
    }
}
