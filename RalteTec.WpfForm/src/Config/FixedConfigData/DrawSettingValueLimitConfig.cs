/*
 * Fixed lower and upper bounds for drawing settings, such as 0.2 to 5.0 for fixed length and 5 to
 * 36 for font size. They are get-only static properties, so each read runs the getter, and they
 * cannot be used where a compile-time constant is required.
 */
namespace RalteTec.WpfForm.Config.FixedConfigData
{
    internal class DrawSettingValueLimitConfig
    {
        public static double MinFixedLength { get { return 0.2; } }
        public static double MaxFixedLength { get { return 5.0; } }
        public static double MinSpacing { get { return 0; } }
        public static double MaxSpacing { get { return 100; } }
        public static double MinLineWidth { get { return 0.01; } }
        public static double MaxLineWidth { get { return 0.5; } }
        public static double MinBoldWidth { get { return 0.01; } }
        public static double MaxBoldWidth { get { return 0.5; } }
        public static double MinMarginWidth { get { return 0; } }
        /// <summary>
        /// Only this maximum and MaxHashSpacingTimes carry the Times suffix; their minimums do not.
        /// </summary>
        public static double MaxMarginWidthTimes { get { return 0.25; } }
        public static double MinHashSpacing { get { return 0; } }
        public static double MaxHashSpacingTimes { get { return 1; } }
        public static double MinAngle { get { return 0; } }
        public static double MaxAngle { get { return 180; } }
        public static double MinFontSize { get { return 5; } }
        public static double MaxFontSize { get { return 36; } }

    }
}
