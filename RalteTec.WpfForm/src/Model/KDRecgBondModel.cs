/*
 * Holds one bond as integer Begin and End values plus a Type code.
 */
namespace RalteTec.WpfForm.Model
{
    internal class KDRecgBondModel
    {
        public int Begin { get; set; }
        public int End { get; set; }
        public int Type { get; set; }
    }
}
