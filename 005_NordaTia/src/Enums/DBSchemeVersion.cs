/*
 * Last aliases the newest version; move it when adding a version.
 */
using Common.Enums;

namespace NordaTia.Enums
{
    public enum DBSchemeVersion
    {
        Unassigned,
        Version_1_0_0,
        Last = Version_1_0_0,
    }
}
