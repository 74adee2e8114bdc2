using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.SaleOrder;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 物品出库 详细信息
    /// Stock-out bill detail; the read screen derives from it.
    /// </summary>
    internal class OutWarehouseBillDetailViewModel : BillDetailViewModelWithProd<OutWarehouseBillInfo, ProdInfoOfOutWarehouse>, IOutWarehouseBillDetailViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfOutWarehouse(); }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
        }

        protected override void SumAggregateAmount()
        {
            _currentInfo.CalcAggregateAmount();
        }

        public void InitProjectInfo(string projectName)
        {
            InitProjectInfo();
        }

        /// <summary>
        /// Quick stock-out: builds the bill from a sale order or stock-in bill and saves it without
        /// opening it. Other source types are ignored.
        /// </summary>
        public void SaveFromAnotherBill(object info)
        {
            if (info is SaleOrderBillInfo)
                CurrentInfo = OutWarehouseBillInfo.Copy((SaleOrderBillInfo)info);
            else if (info is EnterWarehouseBillInfo)
                CurrentInfo = OutWarehouseBillInfo.Copy((EnterWarehouseBillInfo)info);
            else
                return;
            _anotherInfo = info;
            CurrentInfo.IsQuickNew = true;
            SaveWithStock();
        }

        /// <summary>
        /// Saves the batch picking bill's lines as one stock-out bill.
        /// </summary>
        public void BatchSave(SaleOutWarehouseBillInfo anotherInfo)
        {
            CurrentInfo = OutWarehouseBillInfo.New();
            foreach (var prod in anotherInfo.UIProdInfos)
                CurrentInfo.UIProdInfos.Add(prod);
            CurrentInfo.IsQuickNew = true;
            SaveWithStock();
        }

        private void SaveWithStock()
        {
            SumAggregateAmount();
            var service = ClassFactory.GetInstance<IOutWarehouseBillInfoService>();
            service.SaveWithCache(CurrentInfo, service.GetProdsDeltaQuantity(CurrentInfo, false));
        }
    }
}
