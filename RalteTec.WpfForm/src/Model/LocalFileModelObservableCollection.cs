/*
 * An ObservableCollection of LocalFileItemWithMarksInfo, so bound WPF lists follow additions and
 * removals.
 */
using RalteTec.Model.FileMonitor;
using System.Collections.ObjectModel;

namespace RalteTec.WpfForm.Model
{
    class LocalFileModelObservableCollection : ObservableCollection<LocalFileItemWithMarksInfo>
    {
        public LocalFileModelObservableCollection()
        {
        }
    }
}
