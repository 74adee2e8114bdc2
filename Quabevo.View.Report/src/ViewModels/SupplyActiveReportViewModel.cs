/*
 * Abstract base for report view models that filter by supplier, holding the user's supplier
 * selection. OnInitialize must run first, because the picker, the condition builder and
 * RemoveSupplier all use the selection collection it creates. OpenMultiSelectionSupplierChildView
 * lists non-deleted suppliers that are not already selected, and its callback appends the
 * suppliers the user picks. GetSuppplierCondition turns the selection, or every available supplier
 * when nothing is selected, into a quoted, comma-separated name list for a query.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.View.Interface;
using Quabevo.Data.Service;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using System.Linq;

namespace Quabevo.View.Report.ViewModels
{
    public abstract class SupplyActiveReportViewModel
        : BaseActiveReportViewModel
    {
        private ObservableCollection<SupplierInfo> _selectedSuppliers;
        public ObservableCollection<SupplierInfo> SelectedSuppliers
        {
            get { return _selectedSuppliers; }
            set
            {
                _selectedSuppliers = value;
                NotifyOfPropertyChange(() => SelectedSuppliers);
            }
        }
        private ISupplierInfoService _supplierInfoService;
        protected override void OnInitialize()
        {
            base.OnInitialize();

            SelectedSuppliers = new ObservableCollection<SupplierInfo>();
        }
        /// <summary>
        /// 打开供应商多选弹出窗体
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            var vm = ClassFactory.GetInstance<ISupplierInfoMultiSelectionListManagerViewModel>();

            vm.IsDisplayNewButton = false;
            ((IReadOnlyListManagerViewModel<SupplierInfo>)vm).InitInfoCollectionView(() =>
            {
                return new ObservableCollection<SupplierInfo>(GetSuppplierInfos());
            }, "SupplierNo",
                   System.ComponentModel.ListSortDirection.Descending, x =>
                   {
                       // The child view closes for every result, including a null or cancelled
                       // one, before the result is checked.
                       CloseChildView();
                       if (x == null)
                       {
                           return;
                       }
                       // Only results that are an IList of SupplierInfo are applied; any other
                       // type is ignored.
                       var orders = x as IList<SupplierInfo>;
                       if (orders == null)
                       {
                           return;
                       }
                       SelectedSuppliers = _selectedSuppliers.Concat(orders).ToList().ToObservableCollection();
                   });
            ActivateItem(vm);
            _childView.WindowState = Core.WPF.Infrastructure.Controls.ChildViewState.Maximized;
        }
        /// <summary>
        /// 得到供应商列表
        /// </summary>
        protected IList<SupplierInfo> GetSuppplierInfos()
        {
            // The service is resolved on first use and cached for later calls.
            _supplierInfoService = _supplierInfoService ?? ClassFactory.GetInstance<ISupplierInfoService>();
            // Deleted suppliers are dropped, then any supplier that SupplierInfoComparer matches
            // with a current selection, so the picker does not offer duplicates.
            return _supplierInfoService.GetSupplierInfosList(false, 0, 1000).Where(x => !x.IsDeleted).ToList()
                            .Except(_selectedSuppliers, new SupplierInfoComparer()).ToList();
        }
        /// <summary>
        /// 获取供应商查询条件
        /// </summary>
        protected string GetSuppplierCondition()
        {
            string suppplierCondition = string.Empty;
            IList<SupplierInfo> sInfos = SelectedSuppliers.Count > 0 ? SelectedSuppliers : GetSuppplierInfos();
            // Names A and O'B give "'A','O''B',"; doubling the apostrophe escapes it inside the
            // quoted value.
            suppplierCondition = sInfos.Aggregate(suppplierCondition, (current, suppplierInfo) => current + "'" + suppplierInfo.SupplierName.Replace("'", "''") + "',");
            // An empty list yields an empty string, so the trailing comma is trimmed only when
            // there is one.
            if (suppplierCondition.IsNotNullOrEmpty())
            {
                suppplierCondition = suppplierCondition.Substring(0, suppplierCondition.Length - 1);
            }
            return suppplierCondition;
        }

        /// <summary>
        /// 从选择列表中移除供应商
        /// </summary>
        public void RemoveSupplier(SupplierInfo info)
        {
            _selectedSuppliers.Remove(info);
        }
    }
}
