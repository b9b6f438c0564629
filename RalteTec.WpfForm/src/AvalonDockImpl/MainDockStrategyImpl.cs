using AvalonDock.Layout;

namespace RalteTec.WpfForm.AvalonDockImpl
{
    /// <summary>
    /// Dock的策略实现类
    /// 前提是要保证文档在主界面，工具在子界面
    /// </summary>
    internal class MainDockStrategyImpl : ILayoutUpdateStrategy
    {
        public void AfterInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableShown)
        {
        }

        public void AfterInsertDocument(LayoutRoot layout, LayoutDocument anchorableShown)
        {
        }

        /// <summary>
        /// Returning true keeps the pane out whenever the top side strip is visible, so tool panes
        /// cannot cover it; otherwise false lets the manager place it.
        /// </summary>
        public bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow, ILayoutContainer destinationContainer)
        {
            // 当Dock的上部有元素时，禁止工具窗口Dock进来
            // 避免遮挡
            if (layout.TopSide.IsVisible)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false, so the manager always puts documents in the main area.
        /// </summary>
        public bool BeforeInsertDocument(LayoutRoot layout, LayoutDocument anchorableToShow, ILayoutContainer destinationContainer)
        {
            // 文档放在主界面
            return false;
        }
    }
}
