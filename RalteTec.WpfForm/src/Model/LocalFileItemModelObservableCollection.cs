/*
 * Gives a named ObservableCollection of FileFolderWithFilelist items and adds no members of its
 * own.
 */
using System.Collections.ObjectModel;
using RalteTec.Model.FileMonitor;

namespace RalteTec.WpfForm.Model
{
    public class LocalFileItemModelObservableCollection : ObservableCollection<FileFolderWithFilelist>
    {
    }
}
