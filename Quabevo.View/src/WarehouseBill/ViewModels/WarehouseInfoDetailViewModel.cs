/*
 * Edits one warehouse record's opening stock, stock bounds and remarks through ModifyInfo, and
 * changes CurrentInfo only in Save. Save rejects a lower bound above the upper bound and warns if
 * the new stock would drop below zero. It then writes the edits onto CurrentInfo, recomputes its
 * current quantity, saves it through the service, closes and notifies the list.
 */
using System.Windows.Threading;
using Quabevo.Core.Container;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Caliburn.Micro;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    public class WarehouseInfoDetailViewModel : DetailViewModel<WarehouseInfo>, IWarehouseInfoDetailViewModel
    {
        public WarehouseInfo ModifyInfo
        {
            get { return _modifyInfo; }
            set
            {
                _modifyInfo = value;
                // Raising the change lets bound controls follow when OnInitialize replaces the
                // whole object.
                NotifyOfPropertyChange(() => ModifyInfo);
            }
        }

        WarehouseInfo _modifyInfo;

        readonly IWarehouseInfoService _billInfoService;

        public WarehouseInfoDetailViewModel(IWarehouseInfoService billInfoService)
		{
			_billInfoService = billInfoService;
            DisplayName = "设置期初库存";
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

            LoadModifyInfo();
            ModifyInfo = WarehouseInfo.Copy(CurrentInfo);
		}

        ///<summary>
        ///保存
        ///</summary>
        public override void Save()
        {
            decimal totalQuantity;
            // Nullable comparison: an empty bound skips this check, while upper 5 with lower 10
            // blocks the save.
            if (ModifyInfo.UpperQuantity < ModifyInfo.LowerQuantity && ModifyInfo.UpperQuantity != null &&
                ModifyInfo.LowerQuantity != null)
            {
                ErrorPopUpPanel.Show("库存下限不能高于库存上限！");
                return;
            }
            // Same projection as the stored figure, checked before anything on CurrentInfo is
            // changed; declining the warning closes without saving.
            if (ModifyInfo.NowQuantity - CurrentInfo.OriginalQuantity + ModifyInfo.OriginalQuantity < 0 //保存后库存数量小于0
                && MessageDialogView.ShowWarning(SelfView, "设置期初库存后，当前库存小于0，确定保存？", MessageDialogButton.YesNo) == MessageDialogResult.Cancel)
            {
                TryClose();
                return;
            }
            CurrentInfo.LowerQuantity = _modifyInfo.LowerQuantity;
            CurrentInfo.UpperQuantity = _modifyInfo.UpperQuantity;
            // Reads the old opening quantity before it is overwritten next, and empty values count
            // as 0: now 30, old opening 10, new opening 25 gives 45.
            totalQuantity = (_modifyInfo.NowQuantity ?? 0) - (_currentInfo.OriginalQuantity ?? 0) + (_modifyInfo.OriginalQuantity ?? 0);
            CurrentInfo.OriginalQuantity = _modifyInfo.OriginalQuantity;
            CurrentInfo.Remarks = _modifyInfo.Remarks;
            // The stored quantity is still the old one here, so only a drop from positive to
            // negative clears the ignore-reminder flag.
            if (CurrentInfo.NowQuantity > 0 && totalQuantity < 0 && CurrentInfo.IsIgnoreRemind)
            {
                CurrentInfo.IsIgnoreRemind = false;
            }
            CurrentInfo.NowQuantity = totalQuantity;
            base.Save();
            _billInfoService.Save(_currentInfo);
            TryClose();
            // Runs after closing and resolves the list view model from the container to show the
            // confirmation.
            ClassFactory.GetInstance<IWarehouseInfoListManagerViewModel>().PopUpMessage("已成功设置。");
        }
	}
}
