// Stand-in for AvalonDock's DockingManager (namespace AvalonDock), which NuGet does not serve here.
// It shows the documents of the first document pane of its layout as tabs: the tab header holds
// the title (or DocumentHeaderTemplate applied to the document) and a close button and opens
// DocumentContextMenu; the tab body is the document's Content. Docking, floating and tool panes
// are not rebuilt.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using AvalonDock.Controls;
using AvalonDock.Layout;

[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock")]
[assembly: XmlnsDefinition("https://github.com/Dirkster99/AvalonDock", "AvalonDock.Layout")]

namespace AvalonDock
{
    [ContentProperty("Layout")]
    public class DockingManager : Control
    {
        private readonly TabControl tabs = new TabControl();
        private LayoutRoot layout;
        private LayoutDocumentPane pane;
        private bool syncing;

        public DockingManager()
        {
            AddVisualChild(tabs);
            tabs.SelectionChanged += Tabs_SelectionChanged;
        }

        /// <summary>
        /// A plain CLR property in this stub, so XAML can't bind or style it, unlike AvalonDock,
        /// where Layout is a dependency property.
        /// </summary>
        public LayoutRoot Layout
        {
            get { return layout; }
            set
            {
                layout = value;
                if (pane != null)
                {
                    pane.Children.CollectionChanged -= Children_CollectionChanged;
                    pane.SelectionChanged -= Pane_SelectionChanged;
                }
                // Only the first document pane of the root panel is shown here, while AvalonDock
                // lays out every pane and nested panel.
                pane = layout?.RootPanel?.Children.FirstOrDefault();
                if (pane != null)
                {
                    pane.Children.CollectionChanged += Children_CollectionChanged;
                    pane.SelectionChanged += Pane_SelectionChanged;
                }
                syncing = true;
                RebuildTabs();
                tabs.SelectedIndex = pane?.SelectedContentIndex ?? -1;
                syncing = false;
            }
        }

        /// <summary>Opened from a tab header, with a LayoutDocumentItem of that document as DataContext.</summary>
        public ContextMenu DocumentContextMenu { get; set; }

        /// <summary>Shows the document (its DataContext) in the tab header in place of its title.</summary>
        public DataTemplate DocumentHeaderTemplate { get; set; }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return tabs;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            tabs.Measure(constraint);
            return tabs.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            tabs.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The tabs follow the pane; the selection the TabControl makes on its own while tabs
            // come and go is replaced by the pane's.
            syncing = true;
            try
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        tabs.Items.Insert(e.NewStartingIndex + i, CreateTab((LayoutContent)e.NewItems[i]));
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    RemoveTab(e.OldStartingIndex);
                }
                else
                {
                    RebuildTabs();
                }
                tabs.SelectedIndex = pane.SelectedContentIndex;
            }
            finally
            {
                syncing = false;
            }
        }

        private void Pane_SelectionChanged(object sender, EventArgs e)
        {
            if (tabs.SelectedIndex != pane.SelectedContentIndex && tabs.Items.Count == pane.Children.Count)
            {
                tabs.SelectedIndex = pane.SelectedContentIndex;
            }
        }

        private void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from selectors inside the documents too.
            if (!syncing && e.OriginalSource == tabs && pane != null && tabs.Items.Count == pane.Children.Count)
            {
                pane.SelectedContentIndex = tabs.SelectedIndex;
            }
        }

        private void RebuildTabs()
        {
            while (tabs.Items.Count > 0)
            {
                RemoveTab(0);
            }
            if (pane == null)
            {
                return;
            }
            foreach (LayoutContent content in pane.Children)
            {
                tabs.Items.Add(CreateTab(content));
            }
        }

        private void RemoveTab(int index)
        {
            TabItem tab = (TabItem)tabs.Items[index];
            // The document's content is released so that it can be shown again elsewhere.
            BindingOperations.ClearBinding(tab, ContentControl.ContentProperty);
            tabs.Items.RemoveAt(index);
        }

        private TabItem CreateTab(LayoutContent content)
        {
            TextBlock title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding(nameof(LayoutContent.Title)) { Source = content });
            Button close = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0), BorderThickness = new Thickness(0), Background = Brushes.Transparent };
            close.Click += (s, e) =>
            {
                if (content.CanClose)
                {
                    content.Close();
                }
            };
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal, Background = Brushes.Transparent };
            header.Children.Add(DocumentHeaderTemplate == null ? (UIElement)title : new ContentPresenter { Content = content, ContentTemplate = DocumentHeaderTemplate, VerticalAlignment = VerticalAlignment.Center });
            header.Children.Add(close);
            header.ContextMenuOpening += (s, e) =>
            {
                if (DocumentContextMenu == null)
                {
                    e.Handled = true;
                    return;
                }
                DocumentContextMenu.DataContext = new LayoutDocumentItem(content);
                DocumentContextMenu.PlacementTarget = header;
                DocumentContextMenu.IsOpen = true;
                e.Handled = true;
            };
            // A placeholder menu makes the header raise ContextMenuOpening.
            header.ContextMenu = new ContextMenu();
            TabItem tab = new TabItem { Header = header };
            tab.SetBinding(ContentControl.ContentProperty, new Binding(nameof(LayoutContent.Content)) { Source = content });
            return tab;
        }
    }
}

namespace AvalonDock.Controls
{
    /// <summary>
    /// The DataContext of DocumentContextMenu: the close commands of one document tab.
    /// </summary>
    public class LayoutDocumentItem
    {
        public LayoutDocumentItem(LayoutContent content)
        {
            CloseCommand = new DocumentCommand(() => content.Close(), () => content.CanClose);
            CloseAllButThisCommand = new DocumentCommand(() => CloseAll(content));
            CloseAllCommand = new DocumentCommand(() => CloseAll(null));
            Model = content;
        }

        public LayoutContent Model { get; }

        public System.Windows.Input.ICommand CloseCommand { get; }

        public System.Windows.Input.ICommand CloseAllButThisCommand { get; }

        public System.Windows.Input.ICommand CloseAllCommand { get; }

        private void CloseAll(LayoutContent keep)
        {
            LayoutDocumentPane pane = Model.Parent;
            if (pane == null)
            {
                return;
            }
            foreach (LayoutContent content in pane.Children.ToList())
            {
                if (content != keep && content.CanClose)
                {
                    content.Close();
                }
            }
        }

        private sealed class DocumentCommand : System.Windows.Input.ICommand
        {
            private readonly Action execute;
            private readonly Func<bool> canExecute;

            public DocumentCommand(Action execute, Func<bool> canExecute = null)
            {
                this.execute = execute;
                this.canExecute = canExecute;
            }

            /// <summary>
            /// Never raised in this stub, so a menu item bound to a command keeps the enabled state
            /// it first read. AvalonDock's commands requery through
            /// CommandManager.RequerySuggested.
            /// </summary>
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return canExecute == null || canExecute();
            }

            public void Execute(object parameter)
            {
                execute();
            }
        }
    }
}
