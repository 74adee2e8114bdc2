/*
 * A Caliburn.Micro container view model that hosts the inquiry-detail screen. The static
 * constructor registers the executing assembly with AssemblySource so views in it can be located.
 * The title comes from a language resource, and the message popup comes from this container's view
 * when that view is attached. On activation with no child screens, it opens the inquiry detail
 * view model in New mode.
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

    internal class ContainerInquiryDetailManagerViewModel : BussContainerManagerViewModel, IContainerInquiryDetailManagerViewModel
    {
        /// <summary>
        /// Runs once before first use. The Contains check stops a second registration of this
        /// assembly, which ContainerInquiryManagerViewModel also adds.
        /// </summary>
        static ContainerInquiryDetailManagerViewModel()
        {
            var assembly = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }

        public override string DisplayName 
        { 
            get 
            {
                // The getter always returns the localized text, so any value given to the setter
                // is stored in the base but never read back here.
                return LanguageReader.GetValue("PubishInquiryToQuabevo");
            } 

            set
            {
                base.DisplayName = value;
            }
        }

        public IInquiryDetailViewModel NormalInquiryDetailManagerViewModel
        {
            get
            {
                // Resolved from ClassFactory on every read rather than cached in a field;
                // OnActivate reads it three times.
                return ClassFactory.GetInstance<IInquiryDetailViewModel>();
            }
        }

        public override Core.ViewModelComponent.Interfaces.IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // This container has no list manager, so the value is always null.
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
                // GetView(null) returns null or another type when no
                // ContainerInquiryDetailManagerView is attached; the base panel is used then.
                var view = this.GetView(null) as ContainerInquiryDetailManagerView;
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
            
            // Show the default screen when activated
            if (!this.GetChildren().Any())
            {
                this.NormalInquiryDetailManagerViewModel.DetailViewModelMode = DetailViewModelMode.New;
                // The detail view model's own ContainerViewModel is asked to display it.
                this.NormalInquiryDetailManagerViewModel.ContainerViewModel.ShowScreenInMe(this.NormalInquiryDetailManagerViewModel);
            }

            // Reset on every activation, whether or not a screen was opened.
            this.IsSelectChildViewModelOpened = false;
        }
    }
}
