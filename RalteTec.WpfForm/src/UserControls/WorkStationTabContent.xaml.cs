/*
 * Lets the user scroll the hosted content sideways by dragging it with the left mouse button. A
 * press records the pointer position in content coordinates. Each move while the button is held
 * shifts HorizontalOffset by how far the pointer now lies from that point. The handlers are
 * attached to Content on every Loaded, after being detached from the previously hooked element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// WorkStationTabContent.xaml 的交互逻辑
    /// </summary>
    public partial class WorkStationTabContent : ScrollViewer
    {
        public WorkStationTabContent()
        {
            InitializeComponent();
            this.Loaded += LoadedHandler;
        }
        private FrameworkElement content;
        private Point _clickPoint = new Point(0, 0);
        public void LoadedHandler(object sender, RoutedEventArgs e)
        {
            if (content != null)
            {
                content.MouseLeftButtonDown -= ScrollViewer_MouseLeftButtonDown;
                content.MouseMove -= ScrollViewer_MouseMove;
                content.MouseLeftButtonUp -= ScrollViewer_MouseLeftButtonUp;
                content.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ScrollViewer_MouseLeftButtonDown));
            }
            // Content must be a non-null FrameworkElement, or the cast or the next line throws.
            content = (FrameworkElement)this.Content;
            content.MouseLeftButtonDown += ScrollViewer_MouseLeftButtonDown;
            content.MouseMove += ScrollViewer_MouseMove;
            content.MouseLeftButtonUp += ScrollViewer_MouseLeftButtonUp;
            //不管是否敢事件，都会进入
            content.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ScrollViewer_MouseLeftButtonDown), true);
        }

        private void ScrollViewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                double temp;
                var pt = e.MouseDevice.GetPosition(content);
                // Example: a press at X=100 and a move to X=80 give temp=20, so the offset grows
                // by 20. The content then slides left with the pointer, which brings the grabbed
                // point back under it.
                temp = _clickPoint.X - pt.X;
                ScrollToHorizontalOffset(HorizontalOffset + temp);
            }
        }

        private void ScrollViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _clickPoint = e.GetPosition(content);
        }

        private void ScrollViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
