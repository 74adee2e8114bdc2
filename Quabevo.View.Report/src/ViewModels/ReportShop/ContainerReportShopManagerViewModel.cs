/*
 * Hosts the report shop list inside a container screen. The constructor registers this assembly
 * with Caliburn.Micro's AssemblySource so its views can be located. The list view model is
 * resolved lazily from ClassFactory. On activation it sets ReportCloudOrLocalContainer to true on
 * the report manager view model and shows the list when nothing is active. Filter changes are
 * forwarded to the list, and a selected mark name is kept across active-item changes.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using Quabevo.Core;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Report;
using Quabevo.Shell.Interface.ViewModels;
using System.Linq;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.View.Interface.Report.ViewModels;

namespace Quabevo.View.Report.ViewModels.ReportShop
{
    public class ContainerReportShopManagerViewModel : ContainerManagerViewModel, IContainerReportShopManagerViewModel
    {
        private IListManagerViewModel _listManagerViewModel;
        private IReportShopListManagerViewModel _reportShopListManagerViewModel;

        private string _selectCollectionMarkName;

        public ContainerReportShopManagerViewModel()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The check prevents the assembly from being added twice when several instances are
            // constructed.
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }

        public IReportShopListManagerViewModel ReportShopListManagerViewModel
        {
            get
            {
                return _reportShopListManagerViewModel ?? (_reportShopListManagerViewModel = ClassFactory.GetInstance<IReportShopListManagerViewModel>());
            }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // Resolves the same interface as ReportShopListManagerViewModel but caches it in a
                // separate field, so the two properties hold whatever instances ClassFactory
                // returns on each first call.
                return _listManagerViewModel ?? (_listManagerViewModel = ClassFactory.GetInstance<IReportShopListManagerViewModel>());
            }
        }

        public string SelectCollectionMarkName
        {
            get
            {
                return _selectCollectionMarkName;
            }
            set
            {
                _selectCollectionMarkName = value;
                NotifyOfPropertyChange(() => SelectCollectionMarkName);
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            ClassFactory.GetInstance<Interface.Report.ViewModels.IContainerReportManagerViewModel>().ReportCloudOrLocalContainer = true;
            // Only an activation with no active item shows the list; later activations keep the
            // current screen.
            if (ActiveItem == null)
            {         
                ViewManager.ShowList(ReportShopListManagerViewModel);
                NotifyOfPropertyChange(() => ReportShopListManagerViewModel);
            }
        }

        /// <summary>
        /// e defaults to null so the action can run without event args; it is passed to the list
        /// view model unchanged.
        /// </summary>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            ReportShopListManagerViewModel.FilterSelectedItemChanged(e);
        }

        /// <summary>
        /// 返回报表中心
        /// </summary>
        public void BackLocalReports()
        {
            new Quabevo.View.Report.Specific.ReportHelper().BackLocalReports();
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {         
            // The mark name is captured before the base switch, which may change it; if it was
            // non-empty and did change, it is put back and bound views are notified.
            var selectMark = SelectMarkName;
            base.ChangeActiveItem(newItem, closePrevious);

            if (selectMark.IsNotNullOrEmpty() && selectMark != SelectMarkName)
            {
                SelectMarkName = selectMark;
                NotifyOfPropertyChange(() => SelectMarkName);
            }
        }
    }
}
