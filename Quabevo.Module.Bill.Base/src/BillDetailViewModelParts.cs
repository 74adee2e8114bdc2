/*
 * Adds shared helpers to the generic bill detail view models. The one-type part supplies
 * overridable hooks for dropdown setup and the product filter, and fills a new bill's own-company
 * fields from the stored company info. It also holds the read-only and approval flags, builds
 * serial numbers and refreshes the list view. The two-type part replaces the supplier or customer
 * on the current bill and keeps the object, its number and its name together.
 */
using System;
using System.IO;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;

namespace Quabevo.Module.Bill.Base
{
    public abstract partial class BillDetailViewModel<T>
    {
        /// <summary>
        /// 初始化下拉数据：各单据在新建时放入已有的值；此处无默认数据
        /// </summary>
        protected virtual void InitDropdownListData()
        {
        }

        /// <summary>
        /// 货品选择的关联过滤条件；null 为不过滤
        /// </summary>
        protected virtual Func<object, bool> GetFuncRelateFilter()
        {
            // Returning null leaves product selection unfiltered; a bill type overrides this
            // method to restrict the choices.
            return null;
        }

        /// <summary>
        /// 新建单据带出已保存的公司信息；单据上仍无公司名时允许编辑
        /// </summary>
        protected virtual void InitOurInfo()
        {
            // Fetched through the container on each call, so later edits to the stored company
            // info show up on the next new bill.
            var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
            // Copies nothing unless the stored info exists and has a name; otherwise the bill's
            // own fields stay as they were.
            if (ourInfo != null && !string.IsNullOrEmpty(ourInfo.OurName))
            {
                CurrentInfo.OurEmail = ourInfo.OurEmail;
                CurrentInfo.OurContacterName = ourInfo.OurContacterName;
                CurrentInfo.OurIsMr = ourInfo.OurIsMr;
                CurrentInfo.OurFaxCountryNo = ourInfo.OurFaxCountryNo;
                CurrentInfo.OurFaxNo = ourInfo.OurFaxNo;
                CurrentInfo.OurMobie = ourInfo.OurMobie;
                CurrentInfo.OurName = ourInfo.OurName;
                CurrentInfo.OurTelCountryNo = ourInfo.OurTelCountryNo;
                CurrentInfo.OurTelNo = ourInfo.OurTelNo;
            }
            // Decided after the copy. When the stored info has a name, the name field becomes
            // read-only; without one, the user may type a name.
            IsOurNameEdit = string.IsNullOrEmpty(CurrentInfo.OurName);
        }

        private bool _isReadOnly;

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                NotifyOfPropertyChange(() => IsReadOnly);
            }
        }

        private bool _isApprove;

        public bool IsApprove
        {
            get { return _isApprove; }
            set
            {
                _isApprove = value;
                NotifyOfPropertyChange(() => IsApprove);
            }
        }

        /// <summary>
        /// 单据流水号：已有单据数加一，左补零到 digits 位
        /// </summary>
        protected string GenerateSerialNo(long count, int digits, DateTime date)
        {
            // For example, count 41 with digits 4 gives "0042". PadLeft never truncates, so count
            // 9999 with 4 digits gives "10000".
            return (count + 1).ToString().PadLeft(digits, '0');
        }

        /// <summary>
        /// 刷新列表中界面数据
        /// </summary>
        protected void RefreshCollection()
        {
            // Returns without doing anything when this detail view has no container, list manager
            // or collection view.
            if (ContainerViewModel == null || ContainerViewModel.ListManagerViewModel == null || ContainerViewModel.ListManagerViewModel.InfoCollectionView == null) return;
            ContainerViewModel.ListManagerViewModel.InfoCollectionView.Refresh();
        }
    }

    public abstract partial class BillDetailViewModel<T, TProd>
    {
        /// <summary>
        /// 以选中的供应商替换单据的供应商
        /// </summary>
        public virtual void ReplaceSupInfo(SupplierInfo supplierInfo)
        {
            // A null selection leaves the bill unchanged.
            if (supplierInfo == null) return;
            CurrentInfo.SupplierInfo = supplierInfo;
            // The number key and the name are copied beside the object so all three agree;
            // ReplaceCustomerInfo follows the same order.
            CurrentInfo.FK_SUPPLIER_NO = supplierInfo.SupplierNo;
            CurrentInfo.SupplierName = supplierInfo.SupplierName;
        }

        /// <summary>
        /// 以选中的客户替换单据的客户
        /// </summary>
        public virtual void ReplaceCustomerInfo(CustomerInfo customerInfo)
        {
            if (customerInfo == null) return;
            CurrentInfo.CustomerInfo = customerInfo;
            CurrentInfo.FK_CUSTOMER_NO = customerInfo.CustomerNo;
            CurrentInfo.CustomerName = customerInfo.CustomerName;
        }
    }
}
