/*
 * Static pass-through layer in which every method forwards its arguments unchanged to the matching
 * MR call and returns any result, so the class keeps no state and adds no validation.
 */
namespace TalleFen
{
    public partial class CorePaletteUtil
    {
        public static void DeleteCacheDirPath()
        {
            MR.DeleteCacheDirPath();
        }
        public static bool GetProofStatus()
        {
            return MR.GetProofStatus();
        }
        public static void SetProofStatus(bool check)
        {
            MR.SetProofStatus(check);
        }
        public static bool GetBaseLineStatus()
        {
            return MR.GetBaseLineStatus();
        }
        public static void SetBaseLineStatus(bool open)
        {
            MR.SetBaseLineStatus(open);
        }
        /// <summary>
        /// Arguments reach MR in the same order: maximum, minimum, then step; nothing here checks
        /// that maxScale is at least minScale or that step is positive.
        /// </summary>
        public static void SetScaleConfigure(float maxScale, float minScale, float step)
        {
            MR.SetScaleConfigure(maxScale, minScale, step);
        }
        public static void SetDebug(bool debug)
        {
            MR.SetDebug(debug);
        }

    }
}
