using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Module.Interface.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 订购单列表。
    /// </summary>
    public interface IPurchaseOrderBillListManagerViewModel : IListManagerViewModel
    {
        void NotifyAll();

        /// <summary>重算订单的收货数量。</summary>
        void CalculateReceiverQuantity(LightBillInfo cacheInfo);

        /// <summary>读取Excel中的订单到 infos。</summary>
        bool ImportExcelFile(string filePath, SupplierInfo supplierInfo, IList<PurchaseOrderBillInfo> infos);

        void SaveImportData(IList<PurchaseOrderBillInfo> infos);
    }
}
