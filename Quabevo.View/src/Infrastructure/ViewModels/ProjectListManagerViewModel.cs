/*
 * Manages the project list: loads every project into a collection view, filters it by name, and
 * opens ProjectDetail child screens for adding and editing. LoadData clears the search and the
 * cached response, and its success callback reads the response from that cached field.
 * _isFilterInfos blocks FilterInfos from running again while a filter pass is in progress. Modify
 * shows one dialog and Delete shows two before they act, and every successful change or delete
 * ends in a full reload. The closing region reaches the bill list managers through ClassFactory.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure.ProjectManage;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class ProjectListManagerViewModel : ListManagerViewModel<Project>, IProjectListManagerViewModel
    {
        /// <summary>
        /// True only while FilterInfos runs, so a call arriving from inside base.FilterInfos
        /// returns at once instead of starting a second pass.
        /// </summary>
        private bool _isFilterInfos;

        public override string DisplayName
        {
            get { return GetLanguageValue("ProjectManage"); }
            set { base.DisplayName = value; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            LoadData();
        }

        private QuabevoProjectListResponse _quabevoListResponse;
        public void LoadData()
        {
            // The search text is reset on every load, so the rebuilt list starts unfiltered.
            SearchString = string.Empty;
            _quabevoListResponse = null;
            this.QuabevoRequest(() =>
            {
                // The response is kept in a field because the success callback ignores its own
                // argument and reads Infos from here; the field is nulled just before so it only
                // ever holds this load's response.
                _quabevoListResponse = QuabevoProjectRequestInfo.GetList();
                return _quabevoListResponse;
            }, _ =>
            {
                var infos = new ObservableCollection<Project>(_quabevoListResponse.Infos);
                InitInfoCollectionView(infos);
            });
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Same gate as a key press other than Return or a missing view, plus the re-entry
            // flag.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null || _isFilterInfos)
            {
                return;
            }

            _isFilterInfos = true;
            if (string.IsNullOrEmpty(SearchString))
            {
                // An empty search uses an accept-all predicate; with "ab" only non-null projects
                // whose ProjectName CompareContains "ab" stay.
                InfoCollectionViewFilter(p => true);
            }
            else
            {
                InfoCollectionViewFilter(p =>
                    p.SaftyGetProperty<bool, Project>(info => info != null && info.ProjectName.CompareContains(SearchString)));
            }

            // The flag is cleared only after the base filter work returns, which keeps the guard
            // active for its whole run.
            base.FilterInfos(e);
            _isFilterInfos = false;
        }

        public override void New()
        {
            IProjectDetailViewModel detail = ClassFactory.GetInstance<IProjectDetailViewModel>();
            // NewCompleted gets the detail's result once the child screen is done.
            detail.Init(null, NewCompleted);
            this.ActivateItem(detail);

            //ActivateItem时，会先执行this.OnInitialize()，再执行this.OnActivate
            OpenChildView();
        }

        public override void Modify()
        {
            var project = GetCurrentInfo();
            if (project == null)
            {
                return;
            }

            // Editing goes on for any dialog result except Cancel.
            if (MessageDialogView.ShowDialog(SelfView, "ProjectReferencedMsg") == MessageDialogResult.Cancel)
            {
                return;
            }

            IProjectDetailViewModel detail = ClassFactory.GetInstance<IProjectDetailViewModel>();
            detail.Init(project, x => ModifyCompleted(x, project));
            this.ActivateItem(detail);

            //ActivateItem时，会先执行this.OnInitialize()，再执行this.OnActivate
            OpenChildView();
        }

        public override void Delete()
        {
            var project = GetCurrentInfo();
            if (project == null)
            {
                return;
            }

            // Deleting needs two prompts to pass: this one stops on Cancel, and the following
            // warning stops on No.
            if (MessageDialogView.ShowDialog(SelfView, "DeleteProjectMsg") == MessageDialogResult.Cancel)
            {
                return;
            }

            if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?") == MessageDialogResult.No)
            {
                return;
            }

            // The delete is sent by Id, and the list is reloaded only in the success callback.
            this.QuabevoRequest(() => QuabevoProjectRequestInfo.Delete(project.Id),
                x =>
                {
                    SearchString = null;
                    LoadData();
                    MessagePopUpPanel.Show("Message_DeleteSuccessfully");
                });
        }


        /// <summary>
        /// The child view is closed first whatever the outcome, and a result that is not a Project
        /// stops before the reload and message.
        /// </summary>
        public void NewCompleted(object obj)
        {
            CloseChildView();

            var project = obj as Project;
            if (project == null)
            {
                return;
            }

            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("AddedSuccessfully");
        }

        /// <summary>
        /// The currentInfo argument is the project captured when Modify opened the detail; a result
        /// that is not a Project ends here after the child view closes.
        /// </summary>
        public void ModifyCompleted(object obj, Project currentInfo)
        {
            CloseChildView();

            var project = obj as Project;
            if (project == null)
            {
                return;
            }

            SearchString = null;
            LoadData();
            MessagePopUpPanel.Show("Message_ModifySuccessfully");
        }

        #region 修改项目Name与项目单、入库单的关系(废弃)

        /// <summary>
        /// The true flag on Obsolete makes any call to this method a compile-time error. Each bill
        /// list manager's ModifyPropertyInDetail is looked up by name through reflection and called
        /// with the property name, the project name and a null third argument.
        /// </summary>
        [Obsolete("废弃，不用，启用需维护", true)]
        private void ModifyProjectInfoFromDetailBill(string propertyName, string projectName)
        {
            var purchaseOrderBillListManagerViewModel = ClassFactory.GetInstance<Interface.PurchaseOrderBill.IPurchaseOrderBillListManagerViewModel>();
            var outWarehouseBillListManagerViewModel = ClassFactory.GetInstance<Interface.WarehouseBill.IOutWarehouseBillListManagerViewModel>();
            var enterWarehouseBillListManagerViewModel = ClassFactory.GetInstance<Interface.WarehouseBill.IEnterWarehouseBillListManagerViewModel>();
            purchaseOrderBillListManagerViewModel.GetType().GetMethod("ModifyPropertyInDetail").Invoke(purchaseOrderBillListManagerViewModel, new object[] { propertyName, projectName, null });
            outWarehouseBillListManagerViewModel.GetType().GetMethod("ModifyPropertyInDetail").Invoke(outWarehouseBillListManagerViewModel, new object[] { propertyName, projectName, null });
            enterWarehouseBillListManagerViewModel.GetType().GetMethod("ModifyPropertyInDetail").Invoke(enterWarehouseBillListManagerViewModel, new object[] { propertyName, projectName, null });
        }

      
        /// <summary>
        /// Gets the purchase-order, sale-order, out-warehouse and enter-warehouse bill list
        /// managers from ClassFactory and calls InitSearchProject on each in that order.
        /// </summary>
        private void InitSearchProject()
        {
            var purchaseOrderBillListManagerViewModel = ClassFactory.GetInstance<Interface.PurchaseOrderBill.IPurchaseOrderBillListManagerViewModel>();
            var saleOrderBillListManagerViewModel = ClassFactory.GetInstance<Interface.SaleOrderBill.ISaleOrderBillListManagerViewModel>();
            var outWarehouseBillListManagerViewModel = ClassFactory.GetInstance<Interface.WarehouseBill.IOutWarehouseBillListManagerViewModel>();
            var enterWarehouseBillListManagerViewModel = ClassFactory.GetInstance<Interface.WarehouseBill.IEnterWarehouseBillListManagerViewModel>();
            purchaseOrderBillListManagerViewModel.InitSearchProject();
            saleOrderBillListManagerViewModel.InitSearchProject();
            outWarehouseBillListManagerViewModel.InitSearchProject();
            enterWarehouseBillListManagerViewModel.InitSearchProject();
        }

        #endregion

    }
}
