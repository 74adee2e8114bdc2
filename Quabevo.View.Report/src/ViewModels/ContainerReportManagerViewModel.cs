/*
 * A Caliburn.Micro container screen for reports. The constructor registers its own assembly with
 * AssemblySource so that Caliburn.Micro can find views defined in it. On activation it registers
 * itself with ViewManager, then either hands over to the shop report container or shows the home
 * report screen inside itself. A "HomeReport" filter selection opens the home report screen, and
 * hiding requests reach the active child only when it is a BaseActiveReportViewModel.
 */
using Caliburn.Micro;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Report.ViewModels;
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Interfaces;
using System.Collections.Generic;


namespace Quabevo.View.Report.ViewModels
{
    public class ContainerReportManagerViewModel : ContainerManagerViewModel, IContainerReportManagerViewModel
    {
        Dictionary<Assembly, BaseActiveReportViewModel> dic = new Dictionary<Assembly, BaseActiveReportViewModel>();

        #region ctor

        public ContainerReportManagerViewModel()
        {
            DetailViewFromHome = false;
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The Contains check stops the assembly from being added again each time another
            // instance is constructed.
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }
        #endregion

        #region Property

        public bool DetailViewFromHome { get; set; }
        public bool ReportCloudOrLocalContainer { get; set; }
        #endregion



        public void FilterSelectedItemChanged(object obj = null)
        {
            // Null input, non-string input and any string other than "HomeReport" do nothing.
            if (obj == null) return;
            if (obj is string)
            {
                string parameter = (string)obj;

                if (parameter == "HomeReport")
                {
                    ViewManager.ShowScreen<IHomeReportManagerViewModel>();
                }
            }
        }

        public void HideReportViewInChild(bool isHidden)
        {
            if (ActiveItem is BaseActiveReportViewModel)
            {
                var x = ActiveItem as BaseActiveReportViewModel;
                x.HideReportView(isHidden);
            }
        }

        /// <summary>
        /// This container supplies no list manager, so the getter always returns null.
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                return null;
            }
        }

        protected override void OnActivate()
        {
            // The container is registered with ViewManager before base activation and before any
            // screen is shown.
            ViewManager.AddContainer<ContainerReportManagerViewModel>(this);
            base.OnActivate();

            if (ReportCloudOrLocalContainer)
            {
                ViewManager.ShowContainer<IContainerReportShopManagerViewModel>();
            }
            else
            {
                // The home report is shown only when nothing is active, so a reactivated container
                // keeps its current screen.
                if (this.ActiveItem == null) ShowScreenInMe(ClassFactory.GetInstance<IHomeReportManagerViewModel>());    
            }
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
        }

        private void OpenReport<T>() where T : IChartReportViewModel
        {
            // T is resolved through ClassFactory, and its report is then opened with a null
            // argument.
            T repo = ClassFactory.GetInstance<T>();
            repo.OpenReport(null);
        }

    }
}
