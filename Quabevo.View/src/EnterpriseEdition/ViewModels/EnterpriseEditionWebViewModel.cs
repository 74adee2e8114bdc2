/*
 * Keeps the web browser control taken from the attached view and runs an optional callback each
 * time the view loads. The callback must be set through SetLoadedAction before the load event to
 * run for that load.
 */
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.View.EnterpriseEdition.Views;
using Quabevo.View.Interface.EnterpriseEdition;
using System;
using System.Windows.Controls;

namespace Quabevo.View.EnterpriseEdition.ViewModels
{
    internal class EnterpriseEditionWebViewModel : DetailViewModel<ProdInfo>, IEnterpriseEditionWebViewModel
    {
        /// <summary>
        /// Null until SetLoadedAction is called; null means nothing runs on load.
        /// </summary>
        private Action LoadedAction;

        public WebBrowser webBrowser { get; set; }
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            var _view = GetView() as EnterpriseEditionWebView;
            if (_view != null)
            {
                webBrowser = _view.webBrowser;
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (LoadedAction != null)
            {
                LoadedAction();
            }
        }

        public void SetLoadedAction(Action action)
        {
            // Replaces any earlier action; passing null turns the callback off.
            this.LoadedAction = action;
        }


    }
}
