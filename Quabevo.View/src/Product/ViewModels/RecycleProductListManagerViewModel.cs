/*
 * Manages the products held in the recycle bin. It loads them from the service, shows and filters
 * them, and restores, permanently deletes or clears them. A restore without conflicts asks for
 * confirmation, sets the status to normal, moves the product to the "other" category, saves it and
 * hands it to the normal product list. A restore that clashes with a normal product on custom
 * number, identity or barcode switches to the normal list. It then opens the product for editing,
 * and RecoveryAndSave finishes the move when the edit is saved. On each activation the normal
 * list's data is reloaded if that list has already been loaded.
 */
using System;
using System.Linq;
using Quabevo.Data.Entity;
using System.ComponentModel;
using System.Windows.Controls;
using Quabevo.Special.Theme.Views;
using Quabevo.Data.Service;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Shell.Interface.ViewModels;
using System.Windows;
using Quabevo.View.Base;
using Quabevo.View.Interface;
using System.Windows.Input;
using Quabevo.View.Product.ViewModels;

namespace Quabevo.View.Product.ViewModels
{
    internal class RecycleProductListManagerViewModel
        : ListManagerViewModel<ProdInfo>,
        IRecycleProductListManagerViewModel
    {
        /// <summary>The list of products in use, which restored products join.</summary>
        protected IListManagerViewModel OtherListManagerViewModel => ClassFactory.GetInstance<INormalProductListManagerViewModel>();
        /// <summary>
        /// One service handles every load, save, duplicate check and recycle-bin clear in this
        /// class.
        /// </summary>
        private IProdInfoService prodInfoService;

        #region 属性
        /// <summary>
        /// Resolves the product container each time it is read. Recovery uses it to switch the
        /// visible screen to the normal list.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerProductManagerViewModel>(); }
        }
        #endregion
        #region 生成
        public RecycleProductListManagerViewModel(IProdInfoService _prodInfoService)
        {
            prodInfoService = _prodInfoService;
        }
        #endregion
        #region Private override
        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Loads only the goods the service returns from the recycle bin, in the service's order
            // (no sort field: a sort by no property makes WPF compare the products themselves).
            _infos = prodInfoService.GetProdInfosFromRecycle().ToList();
            InitInfoCollectionView(_infos);

            // Total and listed counts both start at the number of loaded recycled products.
            InfosCount = _infos.Count;
            ListCount = InfosCount;
            NotifyAll();
        }
        /// <summary>
        /// Reloads the normal list only if that list has already built its view. A list that has
        /// not been loaded will load fresh data when it first initializes.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            //如果已经加载normalpro的情况下,光刷新是不够的
            var normalInfo = ClassFactory.GetInstance<INormalProductListManagerViewModel>();
            if (normalInfo.InfoCollectionView != null) //已经加载
            {
                (normalInfo as IListManagerViewModel).RefreshData();
            }
        }
        #endregion
        #region 操作定义
        /// <summary>
        /// 读
        /// </summary>
        /// <returns></returns>
        public override void Read()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            // Opens the read-only detail for the selected product. Nothing happens when no product
            // is selected.
            ViewManager.ShowReadDetail<IReadProductDetailViewModel>(currentInfo);
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        public override void Modify()
        {
            // The edit opens only after each gate passes, in this order: a product is selected,
            // the coding-rule check passes, GetMirror returns a product, and, if bills reference
            // it, the user confirms the warning.
            if (GetCurrentInfo() == null)
            { return; }
            if (!Base.ViewHelper.MakeCoding_Rule(prodInfoService, ClassFactory.GetInstance<ICommonParamService>()))
            { return; }
            var info = prodInfoService.GetMirror(GetCurrentInfo(), true);
            if (info == null)
            {
                return;
            }

            if(prodInfoService.CheckBillReferenced(info))
            {
                if (MessageDialogView.ShowWarning(SelfView,"该物品已发生业务，确定要修改吗？",MessageDialogButton.YesNo) == MessageDialogResult.No)
                {
                    return;
                }
            }

            var detailViewModel = ClassFactory.GetInstance<IProductDetailViewModel>();
            // The edit screen gets the product returned by GetMirror, not the list item.
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.Modify, info);
        }
        /// <summary>
        /// 过滤条码
        /// </summary>
        public void FilterInfos(KeyEventArgs e = null)
        {
            // && binds tighter than ||, so this returns either for a key that is not Return or
            // when there is no view yet. With e null, only the view check applies, so a direct
            // call always filters.
            if ((e != null) && (e.Key != Key.Return) || InfoCollectionView == null)
            {
                return;//非回车键 或已经FilterInfos，供全尺寸模式显示查找
            }

            if (_isStartedSearchInfos)
            {
                return;//防止ENTER多次按下
            }

            // Blocks nested runs while one filter pass is in progress. The flag is cleared again
            // once the filter is applied.
            _isStartedSearchInfos = true;

            if (string.IsNullOrEmpty(SearchString))
            {
                InfoCollectionViewFilter(null);
            }
            else
            {
                // Keeps a product when its custom number or its name contains the search text. An
                // empty search shows all products.
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ProdInfo>((info) =>
                        (info.ProdCustomNo.CompareContains(SearchString) || info.ProdName.CompareContains(SearchString))
                        ));
            }
            _isStartedSearchInfos = false;
        }

        public void Recovery()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            { return; }
            // Any one of the three matches against normal products sends the restore down the edit
            // path instead of a direct status change.
            if (prodInfoService.CheckIsSameCustomNoInNormal(currentInfo) ||
                prodInfoService.CheckIsSameInNormal(currentInfo) ||
                prodInfoService.CheckIsSameProBarcodeInNormal(currentInfo))
            {
                if (!Base.ViewHelper.MakeCoding_Rule(prodInfoService, ClassFactory.GetInstance<ICommonParamService>()))
                { return; }
                var normalInfo = ClassFactory.GetInstance<INormalProductListManagerViewModel>();
                // Shows the normal list with the "AllManager" filter, then edits the recycled
                // product itself. RecoveryAndSave is the callback that completes the restore.
                ContainerViewModel.ShowScreenInMe(normalInfo);
                normalInfo.LeftFilterKey = ContainerViewModel.SelectMarkName = "AllManager";
                var detailViewModel = ClassFactory.GetInstance<IProductDetailViewModel>();
                ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.Modify, currentInfo, RecoveryAndSave);
                return;
            }
            //只变标建 不从数据库中真正删除 以保留其所有的单据记录
            UpdateStatus(currentInfo, Status.Normal, "Message_ConfirmRecovery", () =>
            {
                RemoveInfo(currentInfo);

                //如果其他物品是普通物品,那么就新增到普通物品的InfoCollectionView
                var normalInfo = OtherListManagerViewModel as NormalProductListManagerViewModel;
                if (normalInfo != null)
                {
                    // UpdateStatus has already reset three category fields. These lines also set
                    // the single name and the nested CategoryInfo, so the normal list groups the
                    // product under "other".
                    currentInfo.FK_CAT_CODE = "other";
                    currentInfo.CategorysingleName = "其他";
                    currentInfo.CategoryName = "其他";
                    currentInfo.CatCode = "other";
                    currentInfo.CategoryInfo.CatCode = "other";
                    currentInfo.CategoryInfo.CategoryName = "其他";
                    normalInfo.AddInfo(currentInfo);
                }
                NotifyAll();
                //"恢复成功"
                MessagePopUpPanel.Show("Message_RecoverySuccessfully");
            });
        }

        /// <summary>
        /// Callback from the edit screen. A null argument means the edit was not saved, so nothing
        /// is restored. Otherwise the selected item is restored, not the argument.
        /// </summary>
        public void RecoveryAndSave(object prod)
        {
            if (prod != null)
            {
                var currentInfo = GetCurrentInfo();
                if (currentInfo == null)
                { return; }
                currentInfo.Status = Status.Normal;
                prodInfoService.Save(currentInfo);

                RemoveInfo(currentInfo);

                //如果其他物品是普通物品,那么就新增到普通物品的InfoCollectionView
                var normalInfo = OtherListManagerViewModel as NormalProductListManagerViewModel;
                if (normalInfo != null)
                {
                    // Keeps the product's own category unless that category no longer exists. For
                    // example, if CatCode "A1" was deleted, the product moves to "other".
                    if (!prodInfoService.GetProdCategorysExsit(currentInfo.CatCode))
                    {
                        currentInfo.CatCode = "other";
                        currentInfo.CategoryName = "其他";
                    }
                    normalInfo.AddInfo(currentInfo);
                }
                NotifyAll();
                //"恢复成功"
                MessagePopUpPanel.Show("Message_RecoverySuccessfully");
            }
        }

        public override void Delete()
        {
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            { return; }
            //询问是否删除
            MessageDialogResult dialogResult = MessageDialogView.ShowWarning(SelfView,"Message_ConfirmDeleteThorough", MessageDialogButton.YesNo);
            if (dialogResult == MessageDialogResult.No)
            { return; }
            // Permanent delete sets IsDeleted and saves the product, then drops it from this list
            // after the user confirms.
            currentInfo.IsDeleted = true;
            prodInfoService.Save(currentInfo);
            RemoveInfo(currentInfo);
            InfoCollectionView.Refresh();
            NotifyAll();
            MessagePopUpPanel.Show("Message_DeleteThoroughSuccessfully");
        }

        public void Clear()
        {
            //询问是否删除
            MessageDialogResult dialogResult = MessageDialogView.ShowWarning(SelfView,"确定要一键清空全部已删除物品？", MessageDialogButton.YesNo);
            if (dialogResult == MessageDialogResult.No)
            { return; }
            // Clears the bin through the service, then empties the local list and zeroes both
            // counts without reloading.
            prodInfoService.ClearRecycle();
            _infos.Clear();
            InfosCount = 0;
            ListCount = 0;
            InfoCollectionView.Refresh();
            NotifyAll();
        }

        /// <summary>
        /// Hides the base NotifyAll instead of overriding it, so the extra view refresh runs only
        /// when the call is made through this type.
        /// </summary>
        public void NotifyAll()
        {
            base.NotifyAll();
            _infoCollectionView.Refresh();
        }

        /// <summary>
        /// Shows the confirmation named by confirmLanguageKey. Answering No leaves the product
        /// unchanged and skips actionAfterUpdated. Restoring to Normal also resets the category
        /// code, name and foreign key to "other" before the save.
        /// </summary>
        protected void UpdateStatus(ProdInfo currentInfo, Status status, string confirmLanguageKey, System.Action actionAfterUpdated)
        {
            MessageDialogResult dialogResult = MessageDialogView.ShowWarning(SelfView,confirmLanguageKey, MessageDialogButton.YesNo);

            if (dialogResult == MessageDialogResult.No)
            { return; }

            currentInfo.Status = status;
            if (status == Status.Normal)
            {
                currentInfo.CatCode = "other";
                currentInfo.CategoryName = "其他";
                currentInfo.FK_CAT_CODE = "other";
            }
            prodInfoService.Save(currentInfo);
            actionAfterUpdated();
        }

        /// <summary>
        /// Before OnInitialize builds the view, InfoCollectionView is null, so only the base add
        /// runs.
        /// </summary>
        public override void AddInfo(object info)
        {
            base.AddInfo(info);
            if (InfoCollectionView != null)
            {
                InfoCollectionView.Refresh();
            }

        }
        #endregion
    }
}
