using System.Collections.Generic;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.PurchaseOrder;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.WarehouseBill;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 物品入库 详细信息
    /// Stock-in bill detail; the read screen derives from it.
    /// </summary>
    internal class EnterWarehouseBillDetailViewModel : BillDetailViewModelWithProd<EnterWarehouseBillInfo, ProdInfoOfEnterWarehouse>, IEnterWarehouseBillDetailViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfEnterWarehouse(); }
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
        /// Builds a stock-in bill from the purchase enter bill and saves it with its stock changes.
        /// </summary>
        public void BatchSave(PurchaseEnterWarehouseBillInfo anotherInfo)
        {
            CurrentInfo = EnterWarehouseBillInfo.Copy(anotherInfo);
            CurrentInfo.IsQuickNew = true;
            var service = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();
            service.SaveWithCache(CurrentInfo, service.GetProdsDeltaQuantity(CurrentInfo, false));
        }

        /// <summary>
        /// Quick stock-in: builds the bill from a saved receipt and saves it with its stock changes without opening it.
        /// </summary>
        public void SaveFromAnotherBill(object info)
        {
            var receiver = info as ReceiverBillInfo;
            if (receiver == null) return;
            CurrentInfo = EnterWarehouseBillInfo.Copy(receiver);
            CurrentInfo.IsQuickNew = true;
            var service = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();
            service.SaveWithCache(CurrentInfo, service.GetProdsDeltaQuantity(CurrentInfo, false));
        }
    }
}
