using Quabevo.Core.Common.Helpers;
using Quabevo.Data.Service.Interface;
using System.Windows;

namespace Quabevo.Data.Service
{
    //数据有关于页面显示的状态值
    public enum DataRoutedType
    {
        /// <summary>
        /// Kinds of display state change that a data event can signal.
        /// </summary>
        LoadData,
        RefreshData,
        RefreshCount,
        // The first load of a list.
        Init = LoadData,
        // The data changed and the list is refreshed.
        Updated = RefreshData
    }

    /// <summary>
    /// Handler signature for routing data-related events with DataRoutedEventArgs.
    /// </summary>
    public delegate void DataRoutedEventHandler(object sender, DataRoutedEventArgs e);
}
