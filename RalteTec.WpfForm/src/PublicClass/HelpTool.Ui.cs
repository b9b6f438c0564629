using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using RalteTec.Model;
using RalteTec.WpfForm.UserControls;

namespace RalteTec.WpfForm.PublicClass
{
    public static partial class HelpTool
    {
        /// <summary>
        /// 元素周期表：按原子序数依次填充表格中的元素按钮
        /// </summary>
        public static void InitAtomTableData(UIElementCollection uiElements, List<GAtom> atomList)
        {
            // Buttons in collection order are paired with atoms in ascending Index order.
            var buttons = uiElements.OfType<AtomButton>().ToList();
            var atoms = atomList.OrderBy(x => x.Index).ToList();
            // When the counts differ, extra buttons stay unfilled and extra atoms are ignored.
            for (int i = 0; i < buttons.Count && i < atoms.Count; i++)
            {
                buttons[i].AtomNumber.Content = atoms[i].Index;
                buttons[i].AtomText.Content = atoms[i].Name;
                buttons[i].IsCollect = atoms[i].IsCollect;
                buttons[i].Index = atoms[i].Index;
            }
        }
    }
}
