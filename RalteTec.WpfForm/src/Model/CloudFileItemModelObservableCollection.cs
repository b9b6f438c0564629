/*
 * An ObservableCollection of CloudFileItemModel, so bound WPF views follow additions and removals.
 */
using System.Collections.ObjectModel;

namespace RalteTec.WpfForm.Model
{
    class CloudFileItemModelObservableCollection : ObservableCollection<CloudFileItemModel>
    {
        public CloudFileItemModelObservableCollection()
        {
        }
    }
}
