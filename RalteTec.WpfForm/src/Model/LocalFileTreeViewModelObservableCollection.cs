/*
 * Gives a named ObservableCollection of TreeViewFileItemModel items and adds no members of its
 * own.
 */
using System.Collections.ObjectModel;

namespace RalteTec.WpfForm.Model
{
    public class LocalFileTreeViewModelObservableCollection: ObservableCollection<TreeViewFileItemModel>
    {
    }
}
