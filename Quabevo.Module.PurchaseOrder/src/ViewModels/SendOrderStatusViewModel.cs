/*
 * Detail view model for a purchase order bill. In modify mode it loads the bill keyed by
 * _anotherInfo through the repository fetched from the IoC container, refreshes it, and closes
 * itself after saving. The new-mode and modify-mode display names get the same text, so both modes
 * show one caption.
 */
using Quabevo.Module.Infrastruture.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Core.Container;
using Quabevo.Module.Bill.Base;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    class SendOrderStatusViewModel : BillDetailViewModel<PurchaseOrderBillInfo>, ISendOrderStatusViewModel
    {
        protected ISupplierRepository _supplierRepository;

        public SendOrderStatusViewModel() {
            _repository = IocApp.Get<ISupplierRepository>();
            _newDiaplayName =  "修改订单发送状态";
            _modifyDiaplayName = "修改订单发送状态";
        }

        public override void Save()
        {
            // The base save runs before TryClose, so if base.Save throws, the window stays open.
            base.Save();
            this.TryClose();
        }

        protected override void OnInitialize() {
            if(DetailViewModelMode == DetailViewModelMode.Modify) {
                LoadModifyInfo();
            }
        }
        
        public override void LoadModifyInfo()
        {
            if (_anotherInfo != null)
            {
                CurrentInfo = _repository.Get<PurchaseOrderBillInfo>(_anotherInfo);
                _repository.Refresh(CurrentInfo);
            }
        }
    }
}
