/*
 * A selectable region with an id, a name and a selection flag.
 */
namespace NordaTia.Models.Profile
{
    public class RegionModel
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public bool IsSelected { get; set; }
    }
}
