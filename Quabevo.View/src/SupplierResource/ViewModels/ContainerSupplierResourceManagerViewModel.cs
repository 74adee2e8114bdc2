/*
 * Hosts the supplier resource screens: the web interaction page, the recommended suppliers page
 * and the subscription editor, each shown inside this container through ShowScreenInMe. The tree's
 * selection picks between the last two. ShowSubscribeSupplierDetailView reuses the web page by
 * queueing a navigation that runs once that page has loaded. A static network flag, kept as the
 * inverse of IsNetWorkError, is shared with every other reader of the class.
 */
using System;
using System.Windows;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface;
using Quabevo.View.Interface.SupplierResource;

namespace Quabevo.View.SupplierResource.ViewModels
{
    /// <summary>
    /// 供应商资源容器：网站交互页、推荐供应商、订阅供应商
    /// </summary>
    class ContainerSupplierResourceManagerViewModel : BussContainerManagerViewModel, IContainerSupplierResourceManagerViewModel
    {
        /// <summary>
        /// 网络是否可用；不可用时网站交互页转到离线页
        /// </summary>
        public static bool NetWorkCheck = true;

        /// <summary>
        /// 网站交互页
        /// </summary>
        public static IWebInteractionView WebInteractionView
        {
            // Resolved from ClassFactory on every read; ShowWebInteractionView reads it once so
            // the same object is configured and then shown.
            get { return ClassFactory.GetInstance<IWebInteractionView>(); }
        }

        private bool _isNetWorkError;

        /// <summary>
        /// 网站交互网络错误
        /// </summary>
        public bool IsNetWorkError
        {
            get { return _isNetWorkError; }
            set
            {
                _isNetWorkError = value;
                NetWorkCheck = !value;
                NotifyOfPropertyChange(() => IsNetWorkError);
            }
        }

        public void ShowWebInteractionView(Action<IWebInteractionView> webInteractionView, string backModuleName = null)
        {
            var viewModel = WebInteractionView;
            // Always assigned, so a call without a module name clears an earlier one.
            viewModel.BackModuleName = backModuleName;
            if (webInteractionView != null)
            {
                // The action runs at once when the page is already loaded, otherwise when its
                // IsLoaded becomes true; a later call replaces an action still waiting.
                viewModel.SetLoadedAction(() => webInteractionView(viewModel));
            }
            ShowScreenInMe(viewModel);
        }

        /// <summary>
        /// The container's tree: 推荐供应商 shows the recommended suppliers, 订阅供应商 (after the view's login check) the subscriptions.
        /// </summary>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            var item = e == null ? null : e.NewValue as TreeViewItemEx;
            // Null events and items that are not TreeViewItemEx are ignored, and unknown marks do
            // nothing.
            if (item == null)
                return;
            if (item.SelectMark == "RecommendSupplier")
                ShowRecommandSupplierListView();
            else if (item.SelectMark == "SubscribeSupplier")
                ShowSubscribeSupplierEditView(null);
        }

        public void ShowRecommandSupplierListView()
        {
            ShowScreenInMe(ClassFactory.GetInstance<IRecommendSupplierViewModel>());
        }

        public void ShowSubscribeSupplierEditView(string backModuleName)
        {
            var viewModel = ClassFactory.GetInstance<ISubscribeSupplierDetailViewModel>();
            viewModel.BackModuleName = backModuleName;
            ShowScreenInMe(viewModel);
        }

        public void ShowSubscribeSupplierDetailView(string supplierLoginName, string backModuleName)
        {
            // The supplier's showroom page, found by its login name, opens once the web view has loaded.
            ShowWebInteractionView(webInteractionView => webInteractionView.webBrowser.Navigate(
                string.Format("{0}/showroom/abizclient/company.do?userName={1}&backFlag=1", QuabevoWebApiUrl.TradeVOHostSite, supplierLoginName)), backModuleName);
        }
    }
}
