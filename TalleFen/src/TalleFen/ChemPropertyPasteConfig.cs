/*
 * Plain settings holder with five boolean switches and one integer count. Each starts at false or
 * 0, and each property reads and writes its backing field directly, with no checks.
 */
namespace TalleFen
{
    public class ChemPropertyPasteConfig
    {
        private bool enableFormula = false;
        private bool enableExactMass = false;
        private bool enableMolWt = false;
        private bool enableElemAnal = false;
        private bool enableMz = false;
        /// <summary>
        /// No range check is applied, so a negative count is stored as given.
        /// </summary>
        private int decimalCount = 0;
        public bool EnableFormula { get => enableFormula; set => enableFormula = value; }
        public bool EnableExactMass { get => enableExactMass; set => enableExactMass = value; }
        public bool EnableMolWt { get => enableMolWt; set => enableMolWt = value; }
        public bool EnableElemAnal { get => enableElemAnal; set => enableElemAnal = value; }
        public bool EnableMz { get => enableMz; set => enableMz = value; }
        public int DecimalCount { get => decimalCount; set => decimalCount = value; }

    }
}
