using RalteTec.WpfForm.UserControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm.Windows
{
    /// <summary>
    /// The periodic table (one instance). InitAtomElementSync lays out one AtomButton per element
    /// (1..118, in atomic-number order in gridTable) and then raises InitCallBack, which fills in
    /// their data. A left click picks the atom as drawing tool, a right click keeps or drops it
    /// in the collected-atoms bar.
    /// </summary>
    public partial class AtomWindow : Window
    {
        private const int ElementCount = 118;
        private static AtomWindow instance;
        private static readonly Brush ChosenBrush = new SolidColorBrush(Color.FromRgb(0x16, 0x98, 0xFF));

        public event Action<object> LeftBtnClick;
        public event Action<object> RightBtnClick;
        public event Action InitCallBack;

        private AtomWindow()
        {
            InitializeComponent();
            Closed += (sender, e) => instance = null;
        }

        public static AtomWindow GetInstance()
        {
            return instance ?? (instance = new AtomWindow());
        }

        /// <summary>
        /// Builds the table once; later calls only refresh the data through InitCallBack.
        /// </summary>
        public void InitAtomElementSync()
        {
            if (gridTable.Children.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    gridTable.RowDefinitions.Add(new RowDefinition { Height = new GridLength(i == 7 ? 12 : 40) });
                }
                for (int i = 0; i < 18; i++)
                {
                    gridTable.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                }
                for (int number = 1; number <= ElementCount; number++)
                {
                    (int row, int column) = GetCell(number);
                    AtomButton button = new AtomButton { Margin = new Thickness(1), BorderThickness = new Thickness(2), BorderBrush = Brushes.Transparent };
                    button.Click += (sender, e) => LeftBtnClick?.Invoke(sender);
                    button.MouseRightButtonUp += (sender, e) => RightBtnClick?.Invoke(sender);
                    Grid.SetRow(button, row);
                    Grid.SetColumn(button, column);
                    gridTable.Children.Add(button);
                }
            }
            InitCallBack?.Invoke();
        }

        public void ChooseAtom(string atomName)
        {
            foreach (AtomButton button in gridTable.Children.OfType<AtomButton>())
            {
                button.BorderBrush = Equals(button.AtomText.Content, atomName) ? ChosenBrush : Brushes.Transparent;
            }
        }

        public void ClearChooseAtom()
        {
            ChooseAtom(null);
        }

        /// <summary>
        /// Row and column (0-based) of an element in the usual 18-column table; the lanthanides
        /// and actinides go to the two rows below, after a gap row.
        /// </summary>
        private static (int row, int column) GetCell(int number)
        {
            int[] periodEnds = { 2, 10, 18, 36, 54, 86, 118 };
            int period = Array.FindIndex(periodEnds, end => number <= end);
            int start = period == 0 ? 1 : periodEnds[period - 1] + 1;
            int offset = number - start;
            if (period == 0)
            {
                return (0, number == 1 ? 0 : 17);
            }
            if (period <= 2)
            {
                return (period, offset < 2 ? offset : offset + 10);
            }
            if (period <= 4)
            {
                return (period, offset);
            }
            if (offset < 2)
            {
                return (period, offset);
            }
            if (offset < 17)
            {
                return (period + 3, offset + 1);
            }
            return (period, offset - 14);
        }

        private void Title_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
