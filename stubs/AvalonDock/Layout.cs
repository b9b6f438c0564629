// Stand-in for AvalonDock's layout model (namespace AvalonDock.Layout), which NuGet does not serve
// here. It keeps only what the project uses: one document pane whose children are the open
// documents, their selection, and closing a document with its Closing/Closed events.
// Anchorable (tool) panes are never shown, so the side strips stay hidden.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Markup;

namespace AvalonDock.Layout
{
    public interface ILayoutContainer
    {
    }

    public interface ILayoutUpdateStrategy
    {
        bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow, ILayoutContainer destinationContainer);

        void AfterInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableShown);

        bool BeforeInsertDocument(LayoutRoot layout, LayoutDocument anchorableToShow, ILayoutContainer destinationContainer);

        void AfterInsertDocument(LayoutRoot layout, LayoutDocument anchorableShown);
    }

    [ContentProperty("RootPanel")]
    public class LayoutRoot : ILayoutContainer
    {
        public LayoutPanel RootPanel { get; set; }

        public LayoutAnchorSide TopSide { get; } = new LayoutAnchorSide();
    }

    public class LayoutAnchorSide
    {
        /// <summary>
        /// Fixed false in this stub. In AvalonDock it is true while the side holds anchorables.
        /// </summary>
        public bool IsVisible => false;
    }

    [ContentProperty("Children")]
    public class LayoutPanel : ILayoutContainer
    {
        /// <summary>
        /// Holds only document panes and raises no change notice, unlike AvalonDock's panel, which
        /// also nests panels and anchorable panes.
        /// </summary>
        public Collection<LayoutDocumentPane> Children { get; } = new Collection<LayoutDocumentPane>();
    }

    [ContentProperty("Children")]
    public class LayoutDocumentPane : ILayoutContainer
    {
        private int selectedContentIndex = -1;

        public LayoutDocumentPane()
        {
            Children.CollectionChanged += Children_CollectionChanged;
        }

        /// <summary>Raised when SelectedContentIndex changes; the DockingManager follows it.</summary>
        internal event EventHandler SelectionChanged;

        public ObservableCollection<LayoutContent> Children { get; } = new ObservableCollection<LayoutContent>();

        public int ChildrenCount => Children.Count;

        public int SelectedContentIndex
        {
            get { return selectedContentIndex; }
            set
            {
                if (value < -1 || value >= Children.Count)
                {
                    value = -1;
                }
                if (value == selectedContentIndex)
                {
                    return;
                }
                LayoutContent old = SelectedContent;
                selectedContentIndex = value;
                old?.SetSelected(false);
                SelectedContent?.SetSelected(true);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public LayoutContent SelectedContent => selectedContentIndex >= 0 ? Children[selectedContentIndex] : null;

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (LayoutContent content in e.NewItems)
                {
                    content.Parent = this;
                }
            }
            int removedAt = -1;
            if (e.OldItems != null)
            {
                foreach (LayoutContent content in e.OldItems)
                {
                    content.Parent = null;
                    if (content.IsSelected)
                    {
                        removedAt = e.OldStartingIndex;
                        content.SetSelected(false);
                    }
                }
            }
            // The index follows the selected content through the change. While the pane holds
            // documents one of them stays selected: after the selected one leaves, its left
            // neighbour (or the first) takes its place.
            int index = -1;
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i].IsSelected)
                {
                    index = i;
                }
            }
            selectedContentIndex = index;
            if (index == -1 && Children.Count > 0)
            {
                SelectedContentIndex = removedAt > 0 ? Math.Min(removedAt - 1, Children.Count - 1) : 0;
            }
            else
            {
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public abstract class LayoutContent : INotifyPropertyChanged
    {
        private string title;
        private object content;
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public event EventHandler IsSelectedChanged;

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged(nameof(Title)); }
        }

        public object Content
        {
            get { return content; }
            set { content = value; OnPropertyChanged(nameof(Content)); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value && Parent != null)
                {
                    Parent.SelectedContentIndex = Parent.Children.IndexOf(this);
                }
                else
                {
                    SetSelected(value);
                }
            }
        }

        public bool IsActive { get; set; }

        public bool CanClose { get; set; } = true;

        internal LayoutDocumentPane Parent { get; set; }

        /// <summary>
        /// Asks the Closing handlers first; unless one cancels, the content leaves its pane and
        /// Closed is raised.
        /// </summary>
        public void Close()
        {
            CancelEventArgs args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            Parent?.Children.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        internal void SetSelected(bool value)
        {
            if (isSelected == value)
            {
                return;
            }
            isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
            IsSelectedChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class LayoutDocument : LayoutContent
    {
        public bool CanMove { get; set; } = true;
    }

    public class LayoutAnchorable : LayoutContent
    {
    }
}
