/*
 * Shows one product in read mode and drives navigation and follow-up actions from it. InitRead
 * records which list manager to return to and takes that list's collection view before the base
 * initialisation runs; BackListManager later closes this screen and shows that list again. Modify
 * warns when bills or contracts reference the product, then opens an editable detail view. Order
 * and Inquire build a new purchase order or inquiry bill seeded with this product at its reference
 * price. Each activation reloads the product from the repository.
 */
using System;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Controls.Dialogs;
using Quabevo.Special.Theme.Views;
using Microsoft.Win32;
using System.IO;

namespace Quabevo.Module.Product.ViewModels
{
    class ReadProductDetailViewModel : ProductDetailViewModel, IReadProductDetailViewModel
    {
        /// <summary>
        /// The list manager that was active when this detail opened. InitRead sets it once and
        /// BackListManager returns to it.
        /// </summary>
        private IListManagerViewModel _containerActiveItem;

        public ReadProductDetailViewModel(IProductRepository repository)
            : base(repository)
        {
            DetailViewModelMode = DetailViewModelMode.Read;
        }

        public override void InitRead(object obj)
        {
            if (_currentInfo != null)
            {
                return;//如果已经初始化，什么也不要做
            }

            //记录当前停靠位置,用于返回
            if (obj != null)
            {
                // The passed object is read as a ProdInfo. A Normal status returns to the normal
                // list; any other status returns to the recycle list.
                if ((obj as ProdInfo).Status == Domain.Infrastructure.Status.Normal)
                {
                    _containerActiveItem = IocApp.Get<INormalProductListManagerViewModel>();
                }
                else
                {
                    _containerActiveItem = IocApp.Get<IRecycleProductListManagerViewModel>();
                }
            }
            else
            {
                // With no object, the container's active screen is taken, so that screen has to be
                // a list manager when the detail is opened this way.
                _containerActiveItem = ContainerViewModel.GetActiveItem() as IListManagerViewModel;
            }
            //数据集合换成只读的，不受新增和修改产生的影响
            _infoCollectionView = _containerActiveItem.InfoCollectionView;

            base.InitRead(obj);//页面跳转时必须在最后调用，否则Tab、Block重新触发赋值
        }
        protected override void OnActivate()
        {
            base.OnActivate();
            // Reloading on each activation makes changes saved while this screen was inactive show
            // up.
            NotifyCurrentChanged();
        }

        #region 基类重写
        /// <summary>
        /// 返回
        /// </summary>
        public override void BackListManager()
        {
            this.TryClose();//退出当前页面
            ContainerViewModel.ShowScreenInMe(_containerActiveItem);
        }

        public override void Modify()
        {
            string confirmText = string.Empty;
            if (_repository.SaftyGetProperty(r => r.CheckBillReferenced(_currentInfo)))
            {
                confirmText = "该物品已发生业务，修改后不影响历史单据，但建议您修改后同时对单据上的物品信息进行更新，否则可能会影响后续业务，确定要修改吗？";
            }
            // When the core bill or contract checks also match, their stronger message replaces
            // the bill-reference message. With no references at all, the edit opens without
            // asking.
            if (_repository.SaftyGetProperty(r => r.CheckBillCoreReferenced(_currentInfo)) || _repository.SaftyGetProperty(r => r.CheckContractReferenced(_currentInfo)))
            {
                confirmText = "该物品已发生业务，修改将导致与历史单据信息不一致，确定需要修改吗？";
            }
            if (!string.IsNullOrEmpty(confirmText))
            {
                if (MessageDialogView.ShowWarning(SelfView, confirmText) == MessageDialogResult.No)
                {
                    return;
                }
            }
            // Only a normal product marks its category on the normal list manager before the
            // modify view opens.
            if (_currentInfo.Status == Status.Normal)
            {
                (ContainerViewModel.GetListManagerViewModel(Status.Normal) as INormalProductListManagerViewModel).MarkPreviewCategoryInfo(_currentInfo.CategoryInfo);
            }

            // IProductDetailViewModel is registered per dependency, so each call gets a fresh
            // editable view model, opened in Modify mode on the current product.
            IProductDetailViewModel viewModel = IocApp.Get<IProductDetailViewModel>();
            ViewManager.ShowDetail(viewModel, DetailViewModelMode.Modify, _currentInfo);
        }
        #endregion

        public void DownloadPhoto(PhotoInfoOfProd photo)
        {
            // A photo without a stored path is ignored and no message is shown.
            if (photo.InfoPath.IsNotNullOrEmpty())
            {
                DownloadFile(photo.InfoPath, photo.InfoName);
            }
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        private void DownloadFile(string infoPath, string infoName)
        {
            SaveFileDialog dialog = new SaveFileDialog()
            {
                FileName = infoName
            };
            // ShowDialog returns false on cancel, and the download then ends with nothing copied.
            if (!dialog.ShowDialog().Value)
            {
                return;
            }
            foreach (var fileName in dialog.FileNames)
            {
                try
                {
                    // The source is checked for each chosen target. If it is missing, a warning is
                    // shown and the loop stops.
                    if (!File.Exists(infoPath))
                    {
                        //File not exists!
                        MessageDialogView.ShowWarning(SelfView, "下载失败，源文件不存在！", MessageDialogButton.OK);
                        break;
                    }
                    else
                    {
                        FileInfo file = new FileInfo(infoPath);
                        // Copying is skipped when the target is the source file itself; an
                        // existing target is overwritten.
                        if (fileName != infoPath)
                        {
                            file.CopyTo(fileName, true);
                        }
                    }
                }
                catch
                {
                    // Any copy failure shows a warning and stops any remaining copies.
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
                    break;
                }
            }
        }

        public override void NotifyCurrentChanged()
        {
            // Replaces CurrentInfo with the repository's copy of the current product, so bindings
            // see fresh data.
            CurrentInfo = _repository.Get<ProdInfo>(_currentInfo);
        }

        #region Command
        /// <summary>
        /// 采购订单
        /// </summary>
        public void Order()
        {
            PurchaseOrderBillInfo billInfo = PurchaseOrderBillInfo.New();
            var prodInfo = ProdInfoOfPurchaseOrder.Copy(CurrentInfo);
            billInfo.ProdInfos.Add(prodInfo);
            billInfo.ProdNos.Add(CurrentInfo.ProdNo);
            // The bill holds only the product just added, so this sets that one line's unit price
            // to the product's reference price.
            foreach (ProdInfoOfPurchaseOrder item in billInfo.ProdInfos)
            {
                item.UnitPrice = CurrentInfo.ReferencePrice;
            }
            // Opens a new purchase order detail in New mode with the prepared bill.
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, billInfo);
        }
        /// <summary>
        /// 采购询价
        /// </summary>
        public void Inquire()
        {
            InquireBillInfo inquireBillInfo = InquireBillInfo.New();
            var prodInfo = ProdInfoOfInquire.Copy(CurrentInfo);
            inquireBillInfo.ProdInfos.Add(prodInfo);
            inquireBillInfo.ProdNos.Add(CurrentInfo.ProdNo);
            foreach (ProdInfoOfInquire item in inquireBillInfo.ProdInfos)
            {
                item.UnitPrice = _currentInfo.ReferencePrice;
            }
            // The bill title is formed from the first product's name, which here is the product
            // just added.
            ProdInfoOfInquire first = inquireBillInfo.ProdInfos.FirstOrDefault();
            if (first != null)
            {
                inquireBillInfo.BillTitle = string.Format("采购{0}", first.ProdName);
            }
            // Opens a new inquiry bill detail in New mode with the prepared bill.
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New, inquireBillInfo);
        }
        #endregion
    }
}
