using System.Collections.ObjectModel;

namespace RalteTec.WpfForm.Model
{
    /// <summary>
    /// Exists so a collection of backup compare rows can be named as one type.
    /// </summary>
    class BackupFileCompareModelObservableCollection : ObservableCollection<BackupFileItemCompareModel>
    {
    }
}
