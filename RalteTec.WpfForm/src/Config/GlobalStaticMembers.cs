/*
 * Holds pi as a double constant and the 1970-01-01 epoch converted to local time once, when the
 * type is first used.
 */
using System;

namespace RalteTec.WpfForm.Config
{
    /// <summary>
    ///全局静态成员
    /// </summary>
    internal class GlobalStaticMembers
    {
        public const double PI = 3.1415926535897931;
        /// <summary>
        /// The constructed date has Unspecified kind, which ToLocalTime treats as UTC. Because it
        /// is computed only once, a later time-zone change is not reflected.
        /// </summary>
        public static DateTime DateTime1970 = new DateTime(
                            1970, 1, 1).ToLocalTime();
    }
}
