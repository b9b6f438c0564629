/*
 * Groups arrays of atom, bond and arrow models into one object, and each array stays null until it
 * is set.
 */
namespace RalteTec.WpfForm.Model
{
    internal class RecognitionChemcalModel
    {
        public KDRecgAtomModel[] Atoms { get; set; }
        public KDRecgBondModel[] Bonds { get; set; }
        public KDRecgArrowModel[] Arrows { get; set; }
    }
}
