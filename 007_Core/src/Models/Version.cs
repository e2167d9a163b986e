using System;

namespace Core.Models
{
    public struct Version : IComparable<Version>
    {
        /// <summary>
        /// Major version number
        /// </summary>
        public int MajorNumber { get; set; }

        /// <summary>
        /// Minor version number
        /// </summary>
        public int MinorNumber { get; set; }

        /// <summary>
        /// Build version number
        /// </summary>
        public int BuildNumber { get; set; }

        /// <summary>
        /// Revision version number
        /// </summary>
        public int RevisionNumber { get; set; }

        /// <summary>
        /// Create Version struct instance from string
        /// </summary>
        /// <param name="versionString">String with version</param>
        /// <returns>Version structure</returns>
        public static Version Parse(string versionString)
        {
            // Any failure inside, including a null string, a non-numeric part or an int overflow,
            // is rethrown as FormatException with the original as inner exception.
            try
            {
                var parts = versionString.Split('.');
                return new Version
                {
                    MajorNumber = int.Parse(parts[0]),
                    MinorNumber = parts.Length > 1 ? int.Parse(parts[1]) : 0,
                    BuildNumber = parts.Length > 2 ? int.Parse(parts[2]) : 0,
                    RevisionNumber = parts.Length > 3 ? int.Parse(parts[3]) : 0
                };
            }
            catch (Exception e)
            {
                // The message embeds the raw input, so a null string appears as empty quotes.
                throw new FormatException($"Can't parse version from string '{versionString}'", e);
            }
        }

        /// <summary>
        /// Try to create Version struct instance from string
        /// </summary>
        /// <param name="versionString">String with version</param>
        /// <param name="version">Version structure</param>
        /// <returns>True if successed, in opposite case - false</returns>
        public static bool TryParse(string versionString, out Version version)
        {
            // Wraps Parse so callers get false instead of an exception.
            try
            {
                version = Parse(versionString);
                return true;
            }
            catch
            {
                // On failure the out value is the default 0.0.0.0.
                version = new Version();
                return false;
            }
        }

        public override string ToString()
        {
            return $"{MajorNumber:00}.{MinorNumber:00}.{BuildNumber:00}.{RevisionNumber:00}";
        }

        /// <summary>
        /// To version string (XX.YY.ZZ)
        /// </summary>
        /// <returns>Version string (XX.YY.ZZ)</returns>
        public string ToCompactString()
        {
            return $"{MajorNumber}.{MinorNumber}.{BuildNumber}";
        }

        /// <summary>
        /// Is version compatible
        /// </summary>
        /// <param name="version">Remote version</param>
        /// <returns>True if remote version compatible with local version, in opposite case - false</returns>
        public bool IsVersionCompatible(Version version)
        {
            return CompareTo(version) >= 0;
        }

        /// <summary>
        /// Compares current instance with another Version struct and returns
        /// an integer that indicates whether the current instance precedes,
        /// follows, or occurs in the same position in the sort order as the
        /// specified Version.
        /// </summary>
        /// <param name="v">A Version structure</param>
        /// <returns>
        /// Numbers are compared in the order Major, Minor, Build, Revision; the first differing number decides.
        /// Return 1 if the current version is greater than v;
        /// Return 0 if Major = v.Major and Minor = v.Minor and Build = v.Build and Revision = v.Revision;
        /// Return -1 if the current version is less than v;
        /// </returns>
        public int CompareTo(Version v)
        {
            // Always returns exactly -1, 0 or 1, never the numeric difference.
            return MajorNumber != v.MajorNumber ? MajorNumber > v.MajorNumber ? 1 : -1
                : MinorNumber != v.MinorNumber ? MinorNumber > v.MinorNumber ? 1 : -1
                : BuildNumber != v.BuildNumber      ? BuildNumber > v.BuildNumber ? 1 : -1
                : RevisionNumber != v.RevisionNumber ? RevisionNumber > v.RevisionNumber ? 1 : -1
                : 0;
        }
    }
}
