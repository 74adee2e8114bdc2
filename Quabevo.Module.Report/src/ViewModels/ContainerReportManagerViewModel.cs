/*
 * Hosts report screens in a container and routes selections from a filter list. A downloaded
 * report record is loaded through the report builder, an undownloaded one is passed to the home
 * report screen, and the string "HomeReport" shows that home screen. Activation shows the home
 * screen when nothing is active, and hiding of the report view is forwarded to the active child
 * unless it is the home screen.
 */
using System.Collections.Generic;
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Report;
using Quabevo.Module.Interface.Report;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.Report.ViewModels
{
    internal class ContainerReportManagerViewModel : ContainerManagerViewModel<ProdInfo>, IContainerReportManagerViewModel
    {
        protected override void OnActivate()
        {
            base.OnActivate();
            if (ActiveItem == null)
            {
                ViewManager.ShowScreen<IHomeReportManagerViewModel>();
            }
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
        }

        public void FilterSelectedItemChanged(object obj = null)
        {
            if(obj == null)
                return;

            if (obj is ReportRecord)
            {
                var report = obj as ReportRecord;
                // A record not yet downloaded is opened through the home view model and never
                // reaches the builder.
                if (!report.IsDownloaded)
                {
                    
                    var home = IocApp.Get<IHomeReportManagerViewModel>();
                    home.OpenCurrentUndownloadedReport(report);
                    return;
                }
                var vm = IocApp.Get<IReportBuilder>();
                var loadSuccess = vm.LoadReport(report);

                // When loading fails, a warning with an extra button is shown, and Download runs
                // for the same record only if the dialog returns Cancle.
                if (!loadSuccess)
                {
                    var res = MessageDialogView.ShowWarning(SelfView, "抱歉，该报表遇异常情况暂无法使用，建议您重新覆盖该报表。", "一键覆盖");
                    if (res == MessageDialogResult.Cancle)
                    {
                        //覆盖 
                        IocApp.Get<IHomeReportManagerViewModel>().Download(report);
                    }
                }
            }
            if (obj is string)
            {
                var reportName = obj as string;
                if(reportName == "HomeReport")
                {
                    ViewManager.ShowScreen<IHomeReportManagerViewModel>();
                }
            }
        }
        private void OpenReport<T>() where T : IChartReportViewModel
        {
            var rep = IocApp.Get<T>();
            rep.OpenReport();
        }


        public void HideReportViewInChild(bool isHidden)
        {
            // The call is bound at runtime, so any other active item must expose a HideReportView
            // method taking a bool, or a RuntimeBinderException is thrown.
            if (!(ActiveItem is IHomeReportManagerViewModel))
            {
                ((dynamic)ActiveItem).HideReportView(isHidden);
            }
        }

        Dictionary<Assembly, BaseActiveReportViewModel> dic = new Dictionary<Assembly, BaseActiveReportViewModel>();
    }
}
