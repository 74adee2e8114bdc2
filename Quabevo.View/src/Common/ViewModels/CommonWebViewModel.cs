/*
 * A detail view model for ProdInfo that shows a web page. When its view is attached, it takes the
 * WebBrowser control from the view if that view is a CommonWebView. When the view loads, it runs
 * an action the caller supplied. The action has to be set through SetLoadedAction before the view
 * loads, or it will not run on that load.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.Common;
using System;
using System.Windows.Controls;

namespace Quabevo.View.Common.ViewModels
{
    class CommonWebViewModel : DetailViewModel<Quabevo.Data.Entity.ProdInfo>, ICommonWebViewModel
    {
        public WebBrowser webBrowser
        {
            get;
            set;
        }

        private Action LoadedAction;

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);

            // If the attached view is some other type, webBrowser keeps its earlier value, which
            // may be null.
            var customerWebBrowser = GetView() as Quabevo.View.Common.Views.CommonWebView;
            if (customerWebBrowser != null)
            {
                this.webBrowser = customerWebBrowser.webBrowser;
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (null != LoadedAction)
            {
                // The action runs after the base load handling, so the view and webBrowser are
                // already in place when it runs.
                LoadedAction();
            }
        }

        public void SetLoadedAction(Action action)
        {
            LoadedAction = action;
        }
    }
}
