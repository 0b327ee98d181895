/*
 * Holds a three-part major.minor.patch number with a prerelease flag and supplies a shared
 * comparer that orders instances by the numeric parts alone.
 */
using System;
using System.Collections.Generic;

namespace Metadata
{
    public class RelationSpec
    {
        public readonly int Minor;

        public readonly int Major;

        public readonly int Patch;

        public readonly bool IsPrerelease;

        /// <summary>
        /// Chains to the four-argument constructor with IsPrerelease set to false.
        /// </summary>
        public RelationSpec(int major, int minor, int patch)
            : this(major, minor, patch, false)
        {
        }

        public RelationSpec(int major, int minor, int patch, bool isPrerelease)
        {
            this.Major = major;
            this.Minor = minor;
            this.Patch = patch;
            this.IsPrerelease = isPrerelease;
        }

        /// <summary>
        /// A shared 0.0.0 instance that is not a prerelease.
        /// </summary>
        public static readonly RelationSpec Zero = new RelationSpec(0, 0, 0);

        public override string ToString()
        {
            // Only the three numeric parts are passed to the template, so IsPrerelease does not
            // appear in the text.
            string text = string.Format(Messages.GetCode(143716), this.Major, this.Minor, this.Patch);

            return text;
        }

        public sealed class VersionComparer : IComparer<RelationSpec>
        {
            public VersionComparer()
            {
            }

            public static readonly VersionComparer Instance = new VersionComparer();

            /// <summary>
            /// Orders by Major, then Minor, then Patch. IsPrerelease never affects the result, so
            /// 1.1.0 and its prerelease compare equal. Both arguments must be non-null.
            /// </summary>
            public int Compare(RelationSpec l1, RelationSpec l2)
            {
                // When the majors match, the minors decide unless they are equal, and then the
                // patches decide; for example, comparing 1.2.5 with 1.3.0 takes the minor
                // comparison and gives a negative value.
                int result = l1.Major != l2.Major ? l1.Major.CompareTo(l2.Major) : l1.Minor == l2.Minor ? l1.Patch.CompareTo(l2.Patch) : l1.Minor.CompareTo(l2.Minor);

                return result;
            }
        }
    }
}
