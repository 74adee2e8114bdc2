/*
 * Manages the list of products whose status is Deleted, letting the user view, edit, search,
 * restore or permanently remove them. The list is built once on initialization from a repository
 * query and is filtered by a search string when Enter is pressed. Restoring goes one of two ways.
 * If the product's code or name and spec clashes with a normal product, the container switches to
 * the normal list and opens the detail editor with RecoveryAndSave as its callback. Otherwise a
 * confirmation through UpdateStatus sets the status to Saved and moves the item across.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Container;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Products;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Product.ViewModels
{
    class RecycleProductListManagerViewModel : RecycleStatusListManagerViewModel<ProdInfo>, IRecycleProductListManagerViewModel
    {
        #region IContainerManagerViewModel Members

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from the container on every read rather than cached.
                return IocApp.Get<IContainerProductManagerViewModel>();
            }
        }

        #endregion

        public RecycleProductListManagerViewModel(IProductRepository repository)
        {
            this._repository = repository;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.InitInfoCollectionView(() =>
            {
                // Status is stored as an int, so the enum is cast for the comparison; results are
                // ordered by name before the view applies its own sort direction.
                var infos = this._repository.Query<ProdInfo>(x => x.Status == (int)Status.Deleted).List();
                return infos.OrderBy(x => x.ProdName).ToList();
            },sortDirection:ListSortDirection.Descending);
            this.NotifyAll();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The normal list is refreshed only if its view has already been built, so activating
            // this screen does not force the other list to load.
            var ms = IocApp.Get<INormalProductListManagerViewModel>();
            if (ms.InfoCollectionView != null)
            {
                ms.RefreshData();
            }
        }

        public override void Read()
        {
            ViewManager.ShowReadDetail<IReadProductDetailViewModel>();
        }

        public override void Modify()
        {
            // GetMirror is applied to the selected item; a null result (nothing selected or not
            // found) ends the edit silently.
            var currentInfo = this._repository.GetMirror<ProdInfo>(this.GetCurrentInfo());
            //判断商品是否存在
            if (currentInfo == null)
            {
                return;
            }
            //判断商品是存在业务单
            if (_repository.SaftyGetProperty<bool, IProductRepository>(r => r.CheckBillReferenced(currentInfo)))
            {
                // A product referenced by a business bill needs explicit confirmation, and Cancel
                // aborts the edit.
                if (MessageDialogView.ShowWarning(base.SelfView, "该物品已发生业务，确定要修改吗？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                {
                    return;
                }
            }
            var detailViewModel = IocApp.Get<IProductDetailViewModel>();
            ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.EditExist, currentInfo);
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Filtering runs on Enter or on a direct call with no key event, and never before the
            // view exists.
            if ((e != null && e.Key != Key.Return) || this.InfoCollectionView == null)
                return;
            // Blocks re-entry while a filter is being applied; the flag is cleared after the base
            // call.
            if (this._isStartedSearchInfos)
                return;
            _isStartedSearchInfos = true;
            if (string.IsNullOrEmpty(this.SearchString))
            {
                this.InfoCollectionViewFilter(null);
            }
            else
            {
                // A product matches when either its custom number or its name contains the search
                // string.
                this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ProdInfo>(info => info.ProdCustomNo.CompareContains(this.SearchString) || info.ProdName.CompareContains(this.SearchString)));
            }
            base.FilterInfos(e);
            this._isStartedSearchInfos = false;
        }

        public override void Recovery()
        {
            var currentInfo = this.GetCurrentInfo();
            //判断商品是否存在
            if (currentInfo == null)
            {
                return;
            }
            //判断商品编号是否重复
            bool isSameCustomNo = _repository.SaftyGetProperty<bool, IProductRepository>(r => r.CheckIsSameCustomNoInNormal(currentInfo));
            //判断商品名和规格是否重复
            bool isSame = _repository.SaftyGetProperty<bool, IProductRepository>(r => r.CheckIsSameInNormal(currentInfo));
            // Either clash means the product cannot be restored as it is, so the user must edit it
            // first.
            if (isSame || isSameCustomNo)
            {
                var ms = IocApp.Get<INormalProductListManagerViewModel>();
                // The container shows the normal list, and both its filter key and the container's
                // selected mark are set to "AllManager" so the restored item is visible there.
                this.ContainerViewModel.ShowScreenInMe(ms);
                //跳转根据物品分类查询标签
                ms.LeftFilterKey = this.ContainerViewModel.SelectMarkName = "AllManager";
                //跳转页面
                var detailViewModel = IocApp.Get<IProductDetailViewModel>();
                // The editor opens on the still-deleted item, and RecoveryAndSave runs with the
                // editor's result.
                ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.EditExist, currentInfo, RecoveryAndSave);
            }
            else
            {
                // The callback runs only after the user confirms and the item is saved. It moves
                // the item from this list to the other list when that list is a
                // NormalProductListManagerViewModel.
                this.UpdateStatus(currentInfo, Status.Saved, "Message_ConfirmRecovery", () => {
                    this.RemoveInfo(currentInfo);
                    var ms = this.OtherListManagerViewModel as NormalProductListManagerViewModel;
                    if (ms != null)
                    {
                        //加入到普通页面
                        ms.AddInfo(currentInfo);
                    }
                    this.NotifyAll();
                    this.MessagePopUpPanel.Show("Message_RecoverySuccessfully");
                });
            }
        }

        /// <summary>
        /// Acts on this list's current selection, not on the passed object; the argument is only
        /// checked for null, and null means nothing is restored.
        /// </summary>
        public void RecoveryAndSave(object prod)
        {
            if (prod != null)
            {
                var currentInfo = this.GetCurrentInfo();
                if (currentInfo == null)
                {
                    return;
                }
                currentInfo.Status = Status.Saved;
                //标记物品的分类为     默认分类
                currentInfo.CategoryInfo = this._repository.Get<ProdCategoryInfo>((long)ProdCategoryID.DefaultCat);
                this._repository.Save(currentInfo);
                //列表中再物品类别的查询页面中找到这个物品的时候，移到另外一个页面
                this.RemoveInfo(currentInfo);
                var ms = this.OtherListManagerViewModel as NormalProductListManagerViewModel;
                if (ms != null)
                {
                    //加入到普通页面
                    ms.AddInfo(currentInfo);
                }
                this.NotifyAll();
                this.MessagePopUpPanel.Show("Message_RecoverySuccessfully");
            }
        }

        public override void Delete()
        {
            var currentInfo = this.GetCurrentInfo();
            //判断商品是否存在
            if (currentInfo == null)
            {
                return;
            }
            var result = MessageDialogView.ShowWarning(base.SelfView, "Message_ConfirmDeleteThorough", MessageDialogButton.OKCancel);
            if (result == MessageDialogResult.Cancel)
            {
                return;
            }
            // Permanent deletion sets IsDeleted and saves the record rather than removing it
            // through the repository.
            currentInfo.IsDeleted = true;
            this._repository.Save(currentInfo);
            //操作列表
            this.RemoveInfo(currentInfo);
            this.InfoCollectionView.Refresh();
            this.NotifyAll();
            this.MessagePopUpPanel.Show("Message_DeleteThoroughSuccessfully");
        }

        public override void NotifyAll()
        {
            base.NotifyAll();
            // Every notification also refreshes the view, so the filter and sort are re-applied
            // after items move.
            this._infoCollectionView.Refresh();
        }

        #region 私有方法

        /// <summary>
        /// Cancel leaves the item unchanged and skips the callback. Setting the status to Saved
        /// also resets the category to the default one before saving.
        /// </summary>
        protected override void UpdateStatus(ProdInfo currentInfo, Status status, string confirmLanguageKey, Action actionAfterUpdated)
        {
            MessageDialogResult result = MessageDialogView.ShowWarning(base.SelfView, confirmLanguageKey, MessageDialogButton.OKCancel);
            if (result == MessageDialogResult.Cancel)
            {
                return;
            }
            currentInfo.Status = status;
            if (status == Status.Saved)
            {
                currentInfo.CategoryInfo = _repository.Get<ProdCategoryInfo>((long)ProdCategoryID.DefaultCat);
            }
            this._repository.Save(currentInfo);
            actionAfterUpdated();
        }

        public override void AddInfo(object info)
        {
            // The base adds the item; the refresh then passes it through the current filter and
            // sort, and is skipped while the view has not been built.
            base.AddInfo(info);
            if (this.InfoCollectionView == null)
            {
                return;
            }
            this.InfoCollectionView.Refresh();
        }

        #endregion
    }
}
