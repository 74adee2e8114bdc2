/*
 * Edits a warehouse record's opening stock, stock limits and remarks. Edits go to a copy,
 * ModifyInfo, so CurrentInfo stays unchanged until Save. Save checks the limits and warns if stock
 * would go negative. It then writes the copy's values back, recomputes current stock from the
 * change in opening stock, persists and refreshes the record, closes the view and posts a message
 * to the list manager.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.WarehouseBill.ViewModels
{
    /// <summary>
    /// WarehouseInfo的Detail界面ViewModel
    /// </summary>
    public partial class WarehouseInfoDetailViewModel : DetailViewModel<WarehouseInfo>, IWarehouseInfoDetailViewModel
    {
        #region Method

        private WarehouseInfo _modifyInfo;
        public WarehouseInfoDetailViewModel(IWarehouseBillRepository repository)
        {
            _repository = repository;
        }

        public WarehouseInfo ModifyInfo
        {
            get { return _modifyInfo; }
            private set { _modifyInfo = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            LoadModifyInfo();

            ModifyInfo = WarehouseInfo.Copy(CurrentInfo);
        }

        public override string DisplayName { get => "设置期初库存"; set => base.DisplayName = value; }

        /// <summary>
        /// 保存
        /// </summary>
        public override void Save()
        {
            // A comparison between nullables is false when either limit is null, so a missing
            // limit never blocks saving.
            if (ModifyInfo.UpperQuantity < ModifyInfo.LowerQuantity && ModifyInfo.UpperQuantity != null && ModifyInfo.LowerQuantity != null)
            {
                ErrorPopUpPanel.Show("库存下限不能高于库存上限！");
                return;
            }

            // The result is null if any operand is null, and then no warning is shown. Example:
            // current 10, old opening 5 and new opening 2 give 7.
            var trueQuantity = ModifyInfo.NowQuantity - CurrentInfo.OriginalQuantity + ModifyInfo.OriginalQuantity;
            if (trueQuantity < 0 && trueQuantity != null)
            {
                if (MessageDialogView.ShowWarning(SelfView, "设置期初库存后，当前库存小于0，确定保存？") == MessageDialogResult.Cancel)
                {
                    // Cancelling closes the view without writing anything back.
                    this.TryClose();
                    return;
                }
            }

            //设置库存上下限
            CurrentInfo.LowerQuantity = _modifyInfo.LowerQuantity;
            CurrentInfo.UpperQuantity = _modifyInfo.UpperQuantity;

            //改变后当前库存 = 当前库存 - 原期初库存 + 改变后期初库存
            var newNowQuantity = (_modifyInfo.NowQuantity ?? 0) - (_currentInfo.OriginalQuantity ?? 0) + (_modifyInfo.OriginalQuantity ?? 0);


            //保存期初数和备注
            CurrentInfo.OriginalQuantity = _modifyInfo.OriginalQuantity;
            CurrentInfo.Remarks = _modifyInfo.Remarks;

            //在忽略状态时，如果当前库存小于0则取消忽略
            if (CurrentInfo.NowQuantity > 0 && newNowQuantity < 0 && CurrentInfo.IsIgnoreRemind)
            {
                CurrentInfo.IsIgnoreRemind = false;
            }

            CurrentInfo.NowQuantity = newNowQuantity;

            base.Save();

            _repository.Refresh(_currentInfo);
            this.TryClose();

            var viewModel = IocApp.Get<IWarehouseInfoListManagerViewModel>();
            viewModel.PopUpMessage("已成功设置。");
        }

        #endregion
    }
}
