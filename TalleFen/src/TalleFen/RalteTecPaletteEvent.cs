/*
 * Carries a single settable string, PID, as a plain data object.
 */
namespace TalleFen
{
    public class RalteTecPaletteEvent
    {
        /// <summary>
        /// Defaults to null until set; any value is accepted unchecked.
        /// </summary>
        public string PID { get; set; }
    }
}
