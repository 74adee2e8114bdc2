using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchaseOrderBillDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// Sets the project name on the bill detail.
        /// </summary>
        void InitProjectInfo(string projectName);

        /// <summary>
        /// Takes OurIsMr from our company info into the given order.
        /// </summary>
        void SetSex(Quabevo.Data.Entity.PurchaseOrderBillInfo currentInfo);

        /// <summary>
        /// Clears the order's ignore-reminder flag when it no longer applies.
        /// </summary>
        void SetIgnoreOff(object info);
    }
}
