/*
 * Loads the inquiry list through an injected inquiry service, sorts and keyword-filters it, and
 * opens the read-only detail, quotation-list, new-inquiry and delete flows. Every service call
 * returns a response object, and its ErrMsg sets the network-error flag on the supplier-resource
 * container. A non-empty ErrMsg stops the current operation. Activation and RefreshData both go
 * through InitializeData, which rebuilds the collection view, applies the filter and publishes the
 * inquiry count. Delete re-fetches each selected inquiry, deletes it through a request call and
 * then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
using Quabevo.Data.Service.Interface.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.InquiryAndQuotation;
using Caliburn.Micro;

namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    /// <summary>
    /// 供应商信息
    /// </summary>
    public class SupplierMail
    {
        //供应商编号，供应商名称，供应商Email
        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierNo { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 供应商Email
        /// </summary>
        public string SupplierMailAddress { get; set; }
    }

    /// <summary>
    /// 询价管理
    /// </summary>
    public class InquiryListManagerViewModel : ListManagerViewModel<InquiryInfo>, IInquiryListManagerViewModel
    {
        #region 字段

        /// <summary>
        /// 字段，询价过滤关键字“Keyword”，关键字碰撞，如果查询业务单据号，显示询价单，反之会显示询价管理，为防止关键字碰撞，进行过滤
        /// </summary>
        private const string FilterKeyword = "Keywords";

        /// <summary>
        /// 询价信息服务
        /// </summary>
        private IInquiryInfoService _inquiryInfoService;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造【询价管理】数据层对象
        /// </summary>
        /// <param name="inquiryInfoService">询价信息服务</param>
        public InquiryListManagerViewModel(IInquiryInfoService inquiryInfoService)
        {
            this._inquiryInfoService = inquiryInfoService;
        }

        #endregion

        #region IInquiryListManagerViewModel 成员


        /// <summary>
        /// 容器管理数据类
        /// </summary>
        public override Core.ViewModelComponent.Interfaces.IContainerManagerViewModel ContainerViewModel
        {
            // The container is resolved from ClassFactory on each read and is not kept in a field.
            get { return ClassFactory.GetInstance<IContainerInquiryManagerViewModel>(); }
        }


        /// <summary>
        /// 界面初始化
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
        }
        /// <summary>
        /// 初始化【询价管理】数据
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            // Every activation reloads the list from the service, not just the first one.
            this.InitializeData();
        }

        /// <summary>
        /// 界面初始加载
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="currentBillNo">查询业务单据号</param>
        public void RefreshData(string currentBillNo)
        {
            // Wrapping the reload in UIThread.Invoke keeps the rebuild of the bound collection
            // view on the UI thread, whatever thread calls RefreshData.
            UIThread.Invoke(() =>
            {
                this.InitializeData();
                if (!string.IsNullOrWhiteSpace(currentBillNo))
                {
                    // If no inquiry has this BillNo, FirstOrDefault yields null and
                    // MoveCurrentTo(null) leaves no current item.
                    InfoCollectionView.MoveCurrentTo(this.Infos.FirstOrDefault(r => r.BillNo == currentBillNo));
                }
            });
        }

        /// <summary>
        /// Fetches the list and updates the network-error flag, then rebuilds the sorted view,
        /// reapplies the keyword filter and publishes the count. On an error it returns early, so
        /// the previous view and count stay as they were.
        /// </summary>
        private void InitializeData()
        {
            var soaInfo = new QuabevoListInquireResponseInfo();//接口响应信息
            var infos = _inquiryInfoService.GetInquireInfos(out soaInfo).ToObservableCollection();//获取询价列表
            // A non-empty ErrMsg counts as a network failure even though a list was returned.
            if (soaInfo.ErrMsg.IsNotNullOrEmpty())
            {
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = true;
                return;
            }
            else
            {
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = false;
            }

            // Items sort by InquireDate, newest first, and ties are broken by AddedTime, newest
            // first. For example, two inquiries dated the same day come out with the one added
            // later on top.
            this.InitInfoCollectionView(infos, new Tuple<string, ListSortDirection>("InquireDate", ListSortDirection.Descending), new Tuple<string, ListSortDirection>("AddedTime", ListSortDirection.Descending));
            this.FilterInfos();

            // The published count is the unfiltered total from the service, not the number of
            // items left after FilterInfos.
            SupplierResource.ViewModels.ContainerSupplierResourceManagerViewModel.WebInteractionView.InquiryCount = infos.Count;
        }

        /// <summary>
        /// 打开询价上传（供应商只读）
        /// </summary>
        /// <param name="inquiryToRead"></param>
        public void ReadInquiry(InquiryInfo inquiryToRead)
        {
            // A null argument opens nothing.
            if (inquiryToRead == null)
            {
                return;
            }

            ViewManager.ShowReadDetail<IReadInquiryDetailViewModel>(inquiryToRead);
        }
        /// <summary>
        /// 打开报价单
        /// </summary>
        /// <param name="inquiryInfo"></param>
        public void OpenQuotations(InquiryInfo inquiryInfo)
        {
            var quotationListManagerViewModel = ClassFactory.GetInstance<IQuotationListManagerViewModel>();
            // The parent inquiry is set before the quotation list is activated as a child item,
            // and only then does the child view open.
            quotationListManagerViewModel.SetSuperiorInfo(inquiryInfo);
            this.ActivateItem(quotationListManagerViewModel);
            this.OpenChildView();
        }

        /// <summary>
        /// 跳转界面
        /// </summary>
        /// <param name="strUrl"></param>
        public void OpenPage(string strUrl)
        {
            // Navigation is handed to the shell view model, and the URL is passed on unchanged.
            ClassFactory.GetInstance<IShellViewModel>().baseMOpenPage(strUrl);

        }

        #endregion

        #region 方法

        /// <summary>
        /// 查询信息
        /// </summary>
        /// <param name="e"></param>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            //加载项目过滤条件
            if (e != null && e.Key != Key.Return || InfoCollectionView == null)
            {
                // Key events other than Return are ignored. Because && binds before ||, a missing
                // collection view also returns when there is no key event.
                return;
            }

            // This flag blocks a second filter pass while one is running. It is set just below and
            // cleared after the base call.
            if (_isStartedSearchInfos)
            {
                return;
            }

            _isStartedSearchInfos = true;

            // Copying SearchList into UsingSearchList gives the predicate a fixed snapshot of the
            // search values for this pass.
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, InquiryInfo>(billInfo =>
            {
                // An empty keyword keeps every inquiry.
                if (GetUsingSearchValue(FilterKeyword).IsNullOrEmpty())
                {
                    return true;
                }

                //询价单名称 产品名称 产品客户编码
                if (billInfo.BillTitle.CompareContains(GetUsingSearchValue(FilterKeyword))
                    || billInfo.UIProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue(FilterKeyword)))
                    || billInfo.UIProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue(FilterKeyword))))
                {
                    // An inquiry is kept if the keyword matches its title, or the name or customer
                    // number of any of its products.
                    return true;
                }

                return false;
            }));

            // The predicate is installed first, so the base filtering runs with the keyword test
            // in place.
            base.FilterInfos(e);

            _isStartedSearchInfos = false;
        }
        /// <summary>
        /// 查看当前选中询价信息
        /// </summary>
        public override void Read()
        {
            Read(GetCurrentInfo());
        }

        /// <summary>
        /// 查看指定询价信息
        /// </summary>       
        public override void Read(InquiryInfo info)
        {
            QuabevoDetailInquireResponseInfo soaInfo;//接口响应信息
            // Fetches the detailed record for the list item, and that record, not the list row, is
            // what gets opened.
            var inquiryInfo = _inquiryInfoService.GetMirror(info, out soaInfo);//获取询价详细信息
            if (soaInfo.ErrMsg.IsNotNullOrEmpty())//询价镜像没有正确取到询价详细数据
            {
                ClassFactory.GetInstance < IContainerSupplierResourceManagerViewModel>().IsNetWorkError = true;
                return;
            }
            else
            {
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = false;
            }
            // With no error message but a null result, nothing opens.
            if (inquiryInfo == null)
            {
                return;
            }

            ReadInquiry(inquiryInfo);
        }

        /// <summary>
        /// 新建询价
        /// </summary>
        [Authority(Module = ModuleAuthority.AddInquireBill)]
        public override void New()
        {
            // This only checks that some network interface is available and does not contact the
            // service. Otherwise a warning is shown and no detail view opens.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                MessageDialogView.ShowWarning(SelfView, "404Msg", MessageDialogButton.OK);
                return;
            }
            ViewManager.ShowDetail<IInquiryDetailViewModel>(DetailViewModelMode.New);
        }

        /// <summary>
        /// 删除询价
        /// </summary>
        [Authority(Module = ModuleAuthority.DeleteInquireBill)]
        public override void Delete()
        {
            var selectedInfos = GetCurrentInfos();
            // Stops unless at least one item is selected.
            if (!ViewHelper.HasItemsSelected(selectedInfos, MessagePopUpPanel))
            {
                return;
            }

            var message = ScreenViewModel.GetLanguageValue("DoOrNotDeleteInquiryMsg");
            // Cancel aborts before any service call is made.
            if (MessageDialogView.ShowWarning(SelfView, message, MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
            {
                return;
            }
            QuabevoDetailInquireResponseInfo soaInfo;
            InquiryInfo inquiry; 
            // Items are re-fetched and deleted one at a time. A service error, a failed delete or
            // a failed login or ID check returns at once. Items already deleted stay deleted, and
            // the list is not refreshed.
            foreach (var info in selectedInfos)
            {
                inquiry = _inquiryInfoService.GetMirror(info, out soaInfo);//获取每一个询价信息
                if (soaInfo.ErrMsg.IsNotNullOrEmpty())
                {
                    ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = true;
                    return;
                }
                else
                {
                    ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError = false;
                }
                // A null record is skipped, and the loop goes on to the next item.
                if (inquiry != null)
                {
                    // Deletion needs a successful login and a non-zero InquiryId. Otherwise the
                    // item is marked not deleted, the net-error state is set and the loop stops.
                    if (LoginStoring.IsLoginSuccess && inquiry.InquiryId != 0)//已登录且询价ID不为空，则删除询价
                    {
                        // Each request carries a single id.
                        var entity = QuabevoInquiryRequestInfo.Delete(new List<long> { inquiry.InquiryId });
                        if (!QuabevoEntityErrorChecker.HasError(entity, SelfView))//当前传入对象无发生异常
                        {
                            // Both deletion flags are set together, and a success popup is shown
                            // for each deleted item.
                            inquiry.IsDeleted = inquiry.IsQuabevoDeleted = true;
                            MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                        }
                        else
                        {
                            // A failed delete sets the net-error state and skips the final reload.
                            LoginHelper.SetNetError();
                            return;//返回对象不符合预期
                        }
                    }
                    else
                    {
                        inquiry.IsDeleted = false;
                        LoginHelper.SetNetError();
                        return;
                    }
                }
            }

            // This is reached only if no item caused an early return. The reload passes no bill
            // number, so no item is reselected.
            this.RefreshData(null);
        }

        #endregion
    }
}
