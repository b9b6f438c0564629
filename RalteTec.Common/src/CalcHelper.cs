namespace RalteTec.Common
{
    /// <summary>
    /// Length conversions of the drawing: centimetres to screen units (1/96 inch).
    /// </summary>
    public static class CalcHelper
    {
        public static float CM2PX(float cm)
        {
            return cm * 96f / 2.54f;
        }
    }
}
