/*
 * Backs the supplier resource web page, both as the general web interaction view and as the
 * recommendation view. The view hands in its WebBrowser and sets IsLoaded; actions queued with
 * SetLoadedAction wait until then, so callers can ask for a navigation before the browser exists.
 * The other members refresh or re-navigate the browser, raise the inquiry count for bindings and
 * set the container's menu mark from the page address.
 */
using System;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;
using Quabevo.View.Interface.SupplierResource;
using Quabevo.View.SupplierResource.Specific;

namespace Quabevo.View.SupplierResource.ViewModels
{
    /// <summary>
    /// 供应商资源网站交互页（也用作推荐供应商页）
    /// </summary>
    class WebInteractionViewModel : ListManagerViewModel<SupplierInfo>, IWebInteractionView, IWebInteractionViewRecom
    {
        /// <summary>
        /// Holds at most one pending action; a new one replaces it.
        /// </summary>
        private Action _loadedAction;

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>(); }
        }

        /// <summary>
        /// 页面所用的浏览器（由视图在加载时设置）
        /// </summary>
        public WebBrowser webBrowser { get; set; }

        public WebBrowser IEWebBrowser
        {
            get { return webBrowser; }
            set { webBrowser = value; }
        }

        public string BackModuleName { get; set; }

        public bool IsRecom { get; set; }

        private bool _isLoaded;

        /// <summary>
        /// 页面已加载完成；此时执行等待中的加载后操作
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {
                _isLoaded = value;
                if (_isLoaded && _loadedAction != null)
                {
                    // The field is cleared before the action runs, so it runs only once even if
                    // the action sets IsLoaded again.
                    var action = _loadedAction;
                    _loadedAction = null;
                    action();
                }
            }
        }

        private int _inquiryCount;

        public int InquiryCount
        {
            get { return _inquiryCount; }
            set
            {
                _inquiryCount = value;
                NotifyOfPropertyChange(() => InquiryCount);
            }
        }

        public void SetLoadedAction(Action action)
        {
            if (IsLoaded)
            {
                action();
                return;
            }
            _loadedAction = action;
        }

        public void RefreshWebBrowser()
        {
            if (webBrowser != null)
            {
                webBrowser.Refresh();
            }
        }

        public void TransferHotSupplier()
        {
            // Navigates again to the current Source, reloading the page; nothing happens while
            // Source is null.
            if (webBrowser != null && webBrowser.Source != null)
            {
                webBrowser.Navigateex(webBrowser.Source);
            }
        }

        public void InitMessagesCount()
        {
            // Raised without a value change so bindings read InquiryCount again.
            NotifyOfPropertyChange(() => InquiryCount);
        }

        /// <summary>
        /// 页面跳转后刷新菜单焦点
        /// </summary>
        public void adjustMenufocus(Uri uri)
        {
            // Only the path of the address is used, without host or query; a null uri clears the
            // mark.
            ContainerViewModel.SelectMarkName = uri == null ? null : uri.AbsolutePath;
        }
    }
}
