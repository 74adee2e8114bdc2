/*
 * Shows the recommended suppliers page. On each activation it fetches the recommendation web
 * interaction view model, marks it with IsRecom and activates it as its child. Its subscribe
 * button opens the subscription editor in the supplier resource container.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.SupplierResource;

namespace Quabevo.View.SupplierResource.ViewModels
{
    /// <summary>
    /// 推荐供应商：网站推荐页，上方可转到订阅
    /// </summary>
    class RecommendSupplierViewModel : ScreenViewModel, IRecommendSupplierViewModel
    {
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>(); }
        }

        /// <summary>
        /// 是否已经刷新出提醒
        /// </summary>
        public bool IsHadRemind { get; set; }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs on every activation, so IsRecom is set again each time the page is shown.
            var viewModel = ClassFactory.GetInstance<IWebInteractionViewRecom>();
            viewModel.IsRecom = true;
            ActivateItem(viewModel);
        }

        /// <summary>
        /// 订阅
        /// </summary>
        public void btnSubscribe()
        {
            ((IContainerSupplierResourceManagerViewModel)ContainerViewModel).ShowSubscribeSupplierEditView(null);
        }
    }
}
