using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.SaleOrderBill;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// 销售订单 详细信息
    /// Sale order detail; the read screen derives from it.
    /// </summary>
    internal class SaleOrderBillDetailViewModel : BillDetailViewModelWithProd<SaleOrderBillInfo, ProdInfoOfSaleOrder>, ISaleOrderBillDetailViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSaleOrderBillManagerViewModel>(); }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfSaleOrder(); }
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
    }
}
