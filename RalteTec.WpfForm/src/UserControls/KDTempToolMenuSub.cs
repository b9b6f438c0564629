/*
 * MenuItem subclass with its own type-keyed default style and two string dependency properties,
 * ChemcalToolType (default "GChemTemplateTool") and ChemcalToolParam (default empty). It also
 * carries plain SelectSection and SelectRow fields. Right-button presses and releases are handled
 * as left-button ones, so a right click acts on the item like a left click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalteTec.WpfForm.UserControls
{
	public class KDTempToolMenuSub : MenuItem
	{
		static KDTempToolMenuSub()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(KDTempToolMenuSub), new FrameworkPropertyMetadata(typeof(KDTempToolMenuSub)));
		}
		public int SelectSection = 0;   //当前所属分枝
		public int SelectRow = 0;   //当前枝中的定位
		public static readonly DependencyProperty ChemcalToolTypeProperty =
			DependencyProperty.Register("ChemcalToolType", typeof(string), typeof(KDTempToolMenuSub), new FrameworkPropertyMetadata("GChemTemplateTool", null));
		public static readonly DependencyProperty ChemcalToolParamProperty =
			DependencyProperty.Register("ChemcalToolParam", typeof(string), typeof(KDTempToolMenuSub), new FrameworkPropertyMetadata("", null, null));
		/// <summary>
		/// 绑定工具类型
		/// </summary>
		public string ChemcalToolType
		{
			get { return (string)GetValue(ChemcalToolTypeProperty); }
			set { SetValue(ChemcalToolTypeProperty, value); }
		}
		/// <summary>
		/// 绑定工具参数
		/// </summary>
		public string ChemcalToolParam
		{
			get { return (string)GetValue(ChemcalToolParamProperty); }
			set { SetValue(ChemcalToolParamProperty, value); }
		}
		protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
		{
			// Synthetic left-button args with timestamp 0 go straight to the base left-button
			// handler. This calls the override directly instead of raising the routed event, so
			// other MouseLeftButtonDown listeners never see it. The right-button event is marked
			// handled so it is not processed further.
			MouseButtonEventArgs eventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
			eventArgs.RoutedEvent = MouseLeftButtonDownEvent;
			base.OnMouseLeftButtonDown(eventArgs);
			e.Handled = true;
		}
		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			MouseButtonEventArgs eventArgs = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
			eventArgs.RoutedEvent = MouseLeftButtonUpEvent;
			base.OnMouseLeftButtonUp(eventArgs);
			e.Handled = true;
		}
	}
}
