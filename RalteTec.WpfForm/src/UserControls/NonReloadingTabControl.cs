using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RalteTec.WpfForm.UserControls
{
    /// <summary>
    /// TabControl of the main window and of the work-station browser tabs that keeps the content
    /// of every tab alive: each tab's content gets its own presenter, and switching tabs only
    /// shows one and hides the others, so a browser is not unloaded and reloaded.
    /// </summary>
    public class NonReloadingTabControl : TabControl
    {
        private Panel itemsHolder;

        public NonReloadingTabControl()
        {
            // The template is set as a local value, so it outranks any style's template. Without
            // PART_ItemsHolder no presenter is ever made.
            Template = BuildTemplate();
            // Containers for items that are not TabItems exist only after generation, so the
            // selected item is shown again once they are ready.
            ItemContainerGenerator.StatusChanged += (sender, e) =>
            {
                if (ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    UpdateSelectedItem();
                }
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            itemsHolder = GetTemplateChild("PART_ItemsHolder") as Panel;
            UpdateSelectedItem();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Before the template is applied there is nothing to remove; OnApplyTemplate creates
            // the selected presenter then.
            if (itemsHolder == null)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset carries no OldItems, so every presenter is dropped. The selected one is
                // rebuilt below.
                itemsHolder.Children.Clear();
            }
            else if (e.OldItems != null)
            {
                foreach (object item in e.OldItems)
                {
                    ContentPresenter presenter = FindPresenter(item);
                    if (presenter != null)
                    {
                        itemsHolder.Children.Remove(presenter);
                    }
                }
            }
            UpdateSelectedItem();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            UpdateSelectedItem();
        }

        private void UpdateSelectedItem()
        {
            if (itemsHolder == null)
            {
                return;
            }
            object selected = SelectedItem;
            // A presenter is made once per item, on its first selection. It is kept until the item
            // leaves the collection, which is what keeps a browser loaded.
            if (selected != null && FindPresenter(selected) == null)
            {
                // An item that is not a TabItem takes its content and template from its generated
                // container; with no container, the item itself is shown.
                TabItem tab = selected as TabItem ?? ItemContainerGenerator.ContainerFromItem(selected) as TabItem;
                var presenter = new ContentPresenter
                {
                    Content = tab != null ? tab.Content : selected,
                    ContentTemplate = tab?.ContentTemplate ?? SelectedContentTemplate ?? ContentTemplate,
                    Tag = selected
                };
                itemsHolder.Children.Add(presenter);
            }
            foreach (ContentPresenter presenter in itemsHolder.Children.OfType<ContentPresenter>())
            {
                // Tag is matched by reference, so only the selected item's own presenter is shown.
                // With nothing selected, all are collapsed.
                presenter.Visibility = presenter.Tag == selected ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private ContentPresenter FindPresenter(object item)
        {
            return itemsHolder?.Children.OfType<ContentPresenter>().FirstOrDefault(p => p.Tag == item);
        }

        /// <summary>
        /// Tab headers on top, and below them the panel that holds one presenter per tab.
        /// </summary>
        private static ControlTemplate BuildTemplate()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            var headers = new FrameworkElementFactory(typeof(TabPanel));
            headers.SetValue(DockPanel.DockProperty, Dock.Top);
            // The header panel hosts the generated TabItems; their content is shown only through
            // the presenters in the holder.
            headers.SetValue(Panel.IsItemsHostProperty, true);
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            var holder = new FrameworkElementFactory(typeof(Grid), "PART_ItemsHolder");
            border.AppendChild(holder);
            root.AppendChild(headers);
            root.AppendChild(border);
            return new ControlTemplate(typeof(NonReloadingTabControl)) { VisualTree = root };
        }
    }
}
