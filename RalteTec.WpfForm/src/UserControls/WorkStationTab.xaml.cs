/*
 * Draws one tab header with a title model, a close button and a selected state held as a string.
 * The IsSelected change callback sets the colours and the close icon for the selected or
 * unselected look. Mouse handlers add hover effects only for the state the callback has not
 * styled. A right-click opens the tab's context menu only when CanClose is Visible.
 * WorkStationTabPanel can search its visual tree for the first WorkStationTab below a given
 * element.
 */
using RalteTec.WpfForm.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// WorkStationTab.xaml 的交互逻辑
    /// </summary>
    public partial class WorkStationTab : UserControl
    {
        /// <summary>
        /// A static routed command with no text or input gestures; it does nothing until a
        /// CommandBinding for it is in scope.
        /// </summary>
        public static RoutedUICommand CloseAppCommand = new RoutedUICommand();
		/// <summary>
		/// TabTitel is registered as BrowserTabViewModel with a null default, matching the type the
		/// CLR wrapper reads and writes.
		/// </summary>
		public static readonly DependencyProperty TabTitelProperty = DependencyProperty.Register( "TabTitel", typeof( BrowserTabViewModel ),typeof( WorkStationTab ), new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, null, true, UpdateSourceTrigger.PropertyChanged ) );
		/// <summary>
		/// All three properties bind two-way by default and push to the source on every change; the
		/// true argument prohibits animation. Only Visible in CanClose lets right-click open the
		/// menu.
		/// </summary>
		public static readonly DependencyProperty CanCloseProperty = DependencyProperty.Register( "CanClose", typeof( Visibility ), typeof( WorkStationTab ), new FrameworkPropertyMetadata( Visibility.Visible, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, null, true, UpdateSourceTrigger.PropertyChanged ) );
		/// <summary>
		/// IsSelected is a string compared exactly with "true" and "false". Any other text, such as
		/// "True", matches neither mouse-handler check, and the change callback styles it as
		/// unselected.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register( "IsSelected", typeof( string ), typeof( WorkStationTab ), new FrameworkPropertyMetadata( "false", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback( IsSelectedPropertyChangedCallback ), null, true, UpdateSourceTrigger.PropertyChanged ) );

		public WorkStationTab()
        {
            InitializeComponent();
		}

		private void Border_MouseEnter( object sender, MouseEventArgs e )
		{
			// Hover styling applies only to unselected tabs, so it never overwrites the colours
			// the change callback gave the selected tab.
			if( string.Equals( this.IsSelected , "false" ) )
			{
				showCloseImg( true );
                Brush brush = new SolidColorBrush( (Color) ColorConverter.ConvertFromString( "#f3f3f3" ) );

                Border.Background = brush;
                
			}
		}

		private void Border_MouseLeave( object sender , MouseEventArgs e )
		{
			if( string.Equals( this.IsSelected , "false" ) )
			{
				showCloseImg( false );

				Border.Background = new SolidColorBrush( Colors.Transparent );
			}
		}

		/// <summary>
		/// Hidden rather than Collapsed keeps the button's space, so the title does not shift on
		/// hover. Disabling the button stops clicks on an invisible close button.
		/// </summary>
		public void showCloseImg( bool show )
		{
			if( show )
			{
				imgBtnClose.Visibility = Visibility.Visible;
				btnClose.IsEnabled = true;
			}
			else
			{
				imgBtnClose.Visibility = Visibility.Hidden;
				btnClose.IsEnabled = false;
			}
		}

		private void btnClose_MouseEnter( object sender , MouseEventArgs e )
		{
			// Only the selected tab swaps to the hover close icon; unselected tabs keep the icon
			// the change callback set.
			if( string.Equals( IsSelected , "true" ) )
			{
				imgBtnClose.Source = new Uri( "/Images/TopToolBar/close_white_circle.svg", UriKind.Relative );
            }
		}

		private void btnClose_MouseLeave( object sender , MouseEventArgs e )
		{
			if( string.Equals( IsSelected , "true" ) )
			{
				imgBtnClose.Source = new Uri( "/Images/TopToolBar/close_white.svg", UriKind.Relative );
            }
		}

		public BrowserTabViewModel TabTitel
		{
			get => (BrowserTabViewModel)GetValue( TabTitelProperty );
			set => SetValue( TabTitelProperty , value );
		}

		public Visibility CanClose
		{
			get => (Visibility)GetValue( CanCloseProperty );
			set => SetValue( CanCloseProperty , value );
		}

		public string IsSelected
		{
			get => (string)GetValue( IsSelectedProperty );
			set => SetValue( IsSelectedProperty , value );
		}

		/// <summary>
		/// Runs on each change of IsSelected, including changes from bindings. Example: going from
		/// "false" to "true" makes the title white, sets the fixed background and hides tabLine. It
		/// also shows the white close icon if btnClose is visible. Any new value other than "true"
		/// restores black text, hides the close image and shows tabLine.
		/// </summary>
		private static void IsSelectedPropertyChangedCallback( DependencyObject d , DependencyPropertyChangedEventArgs e )
		{
            var field = d as WorkStationTab;
			if( string.Equals( (string)e.NewValue , "true" ) )
			{
				if( field.btnClose.Visibility == Visibility.Visible )
				{
                    field.imgBtnClose.Source = new Uri("/Images/TopToolBar/close_white.svg", UriKind.Relative);
                    field.showCloseImg(true);
                }

                field.tbTitle.Foreground = new SolidColorBrush( Colors.White );

                Brush brush = new SolidColorBrush( (Color) ColorConverter.ConvertFromString( "#e13e3f" ) );
				field.Border.Background = brush;
				field.tabLine.Visibility = Visibility.Hidden;
            }
            else
            { 
				
				if( field.btnClose.Visibility == Visibility.Visible )
				{
					field.imgBtnClose.Source = new Uri( "/Images/TopToolBar/close.svg" , UriKind.Relative );
				}
				field.tbTitle.Foreground = new SolidColorBrush( Colors.Black );

                Brush brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#EEEEEE"));
                field.Border.Background = brush;
                field.showCloseImg(false);
                field.tabLine.Visibility = Visibility.Visible;
            }
		}

		private void Border_MouseRightButtonUp( object sender , MouseButtonEventArgs e )
		{
			// Tabs that cannot be closed get no context menu.
			if( this.CanClose == Visibility.Visible )
			{
                this.TabContextMenu.IsOpen = true;
			}
		}

		/// <summary>
		/// A chosen entry closes the menu; its Command then reaches the binding in MainWindow.
		/// </summary>
		private void TabMenuItem_Click( object sender , RoutedEventArgs e )
		{
			this.TabContextMenu.IsOpen = false;
		}
	}

	public class WorkStationTabPanel : TabPanel
	{
		protected override void OnVisualChildrenChanged( DependencyObject visualAdded , DependencyObject visualRemoved )
		{
			base.OnVisualChildrenChanged( visualAdded , visualRemoved );
		}

		void test()
		{
			int count = this.Children.Count;
			double itemWidth = this.ActualWidth / count;
			double maxItemWidth = 220;
			foreach( UIElement item in this.Children )
			{
				System.Console.WriteLine( "OnVisualChildrenChanged::" + item.ToString() );
				FindWorkStationTab( item );
			}
		}

		/// <summary>
		/// Depth-first search through the visual children, returning the first WorkStationTab found
		/// below obj; obj itself is not tested. Returns null when none is found or when the tree
		/// walk throws, for example when obj is not a Visual.
		/// </summary>
		public WorkStationTab FindWorkStationTab( DependencyObject obj )
		{
			try
			{
				for( int i = 0 ; i < VisualTreeHelper.GetChildrenCount( obj ) ; i++ )
				{
					DependencyObject child = VisualTreeHelper.GetChild( obj , i );
					if( child is WorkStationTab workStationTab )
					{
						return workStationTab;
					}
					else
					{
						WorkStationTab found = FindWorkStationTab( child );
						if( found != null )
						{
							return found;
						}
					}
				}
			}
			catch( Exception e )
			{
			}
			return null;
		}
	}
}
