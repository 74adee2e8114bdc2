using System.Collections.ObjectModel;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// A list that tells its bindings about every change (the designer's sheet-name list).
    /// </summary>
    public class NotifyCollection<T> : ObservableCollection<T>
    {
    }
}
