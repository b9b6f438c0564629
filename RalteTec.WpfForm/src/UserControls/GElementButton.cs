using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TalleFen;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// A drawing-tool button. GBaseToolType names the engine tool it selects, ChemcalToolType its
    /// kind, and the style values (arrow, flow, orbital, bracket) the tool's parameter. RelatedPop
    /// is the pop-up of variants a long press opens; a variant's RelateParent is the toolbar
    /// button it stands under. IsChecked marks the active tool.
    /// </summary>
    public class GElementButton : Button
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(GElementButton), new PropertyMetadata(false));
        public static readonly DependencyProperty GBaseToolTypeProperty =
            DependencyProperty.Register("GBaseToolType", typeof(string), typeof(GElementButton), new PropertyMetadata(""));
        public static readonly DependencyProperty ChemcalToolTypeProperty =
            DependencyProperty.Register("ChemcalToolType", typeof(ChemToolType), typeof(GElementButton), new PropertyMetadata(ChemToolType.None));
        public static readonly DependencyProperty RelatedPopProperty =
            DependencyProperty.Register("RelatedPop", typeof(Popup), typeof(GElementButton), new PropertyMetadata(null));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string GBaseToolType
        {
            get { return (string)GetValue(GBaseToolTypeProperty); }
            set { SetValue(GBaseToolTypeProperty, value); }
        }

        public ChemToolType ChemcalToolType
        {
            get { return (ChemToolType)GetValue(ChemcalToolTypeProperty); }
            set { SetValue(ChemcalToolTypeProperty, value); }
        }

        public Popup RelatedPop
        {
            get { return (Popup)GetValue(RelatedPopProperty); }
            set { SetValue(RelatedPopProperty, value); }
        }

        public GElementButton RelateParent { get; set; }

        public ArrowStyle ArrowStyle { get; set; }

        public int FlowStyle { get; set; }

        public int OrbitalStyle { get; set; }

        public KDCSGroupStyle GCSGroupStyle { get; set; }
    }
}
