/*
 * A Caliburn.Micro container view model that hosts the inquiry list. The static constructor
 * registers the executing assembly with AssemblySource and resolves one list manager view model
 * that every instance shares through NormalInquiryListManagerViewModel. The title comes from a
 * language resource, and the message popup comes from this container's view when one is attached.
 * Each activation shows the shared list through ViewManager.
 */
namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    using System.Linq;
    using System.Reflection;
    using Quabevo.Core.Container;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Module.Bill.Base;
    using Quabevo.Shell.Interface.ViewModels;
    using Caliburn.Micro;
    using Quabevo.View.InquiryAndQuotation.Views;
    using Quabevo.Core.WPF.Common.LanguageEx;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.View.Interface.InquiryAndQuotation;

    /// <summary>
    /// The inquiry container manager view model.
    /// </summary>
    internal class ContainerInquiryManagerViewModel : BussContainerManagerViewModel, IContainerInquiryManagerViewModel
    {
        static ContainerInquiryManagerViewModel()
        {
            var assembly = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }

            // Resolved once per application domain, so all instances of this container show the
            // same list manager object and its state.
            InquiryListManagerViewModel = ClassFactory.GetInstance<IInquiryListManagerViewModel>();
        }

        public override string DisplayName 
        {
            get
            {
                // Always the localized text; the value passed to the setter is stored in the base
                // but never returned here.
                return LanguageReader.GetValue("InquiryOnline");
            }

            set
            {
                base.DisplayName = value;
            }
        }

        /// <summary>
        /// 询价列表管理视图模型
        /// </summary>
        private static readonly IInquiryListManagerViewModel InquiryListManagerViewModel;

        /// <summary>
        /// 获取常规询价列表管理视图模型
        /// </summary>
        public IInquiryListManagerViewModel NormalInquiryListManagerViewModel
        {
            get { return InquiryListManagerViewModel; }
        }

        public override Core.ViewModelComponent.Interfaces.IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // No list manager is exposed through this property; the list is reached through
                // NormalInquiryListManagerViewModel instead.
                return null;
            }
        }

        /// <summary>
        /// 获取消息弹出面板（只在单据界面）
        /// </summary>
        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                // Falls back to the base panel when no ContainerInquiryManagerView is attached
                // yet.
                var view = this.GetView(null) as ContainerInquiryManagerView;
                if (view != null)
                {
                    return view.MessagePopup;
                }

                return base.MessagePopUpPanel;
            }
        }

        /// <summary>
        /// 当已激活时
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // The list is shown on every activation, not only when the container is empty.
            ViewManager.ShowList(this.NormalInquiryListManagerViewModel);
            this.IsSelectChildViewModelOpened = false;
        }
    }
}
