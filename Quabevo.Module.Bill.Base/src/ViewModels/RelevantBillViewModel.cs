/*
 * Shows a bill handed to InitRead on top of the generic bill detail view model, with a fixed
 * title; new-product, common-parameter loading, superior-bill copying and amount summing are empty
 * here.
 */
using Quabevo.Module.Interface.BaseBill.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Domain.Modules.Products;
using Quabevo.Core.Common;
namespace Quabevo.Module.Bill.Base.ViewModels
{
    /// <summary>
    /// 相关单据ViewModel
    /// </summary>
    class RelevantBillViewModel : BillDetailViewModel<BillInfo>, IRelevantBillViewModel
    {
        protected override ProdInfoOfBill NewProdInfo
        {
            get { return null; }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
        }

        public override void CopyFromSuperiorBill()
        {
        }

        protected override void SumAggregateAmount()
        {
        }

        /// <summary>
        /// The getter ignores the base value, so anything passed to the setter never changes what
        /// is displayed.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return "相关单据";
            }
            set
            {
                base.DisplayName = value;
            }
        }

        public override void InitRead(object obj)
        {
            // A null or non-BillInfo argument leaves CurrentInfo null rather than throwing.
            CurrentInfo = obj as BillInfo;
        }
    }
}
