using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Supplier.ViewModels
{
    /// <summary>
    /// 供应商列表。
    /// </summary>
    public interface INormalSupplierListManagerViewModel : IListManagerViewModel
    {
        void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null);
    }
}
