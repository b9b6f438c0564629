/*
 * MenuItem subclass that takes its own type-keyed default style, adds a WrapWidth dependency
 * property defaulting to 320, and carries two plain integer fields, SelectSection and SelectRow.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalteTec.WpfForm.UserControls
{
	public class KDTempToolMenu : MenuItem
	{
		public int SelectSection = 0;   //当前所属分枝
		public int SelectRow = 0;   //当前枝中的定位
		static KDTempToolMenu()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(KDTempToolMenu), new FrameworkPropertyMetadata(typeof(KDTempToolMenu)));
		}
		public static readonly DependencyProperty WrapWidthProperty =
			DependencyProperty.Register("WrapWidth", typeof(double), typeof(KDTempToolMenu), new FrameworkPropertyMetadata(320.0, null));
		/// <summary>
		/// 换行宽度
		/// </summary>
		public double WrapWidth
		{
			get { return (double)GetValue(WrapWidthProperty); }
			set { SetValue(WrapWidthProperty, value); }
		}
	}
}
