/*
 * Implements a WPF list view model for payment records on top of a generic bill list base class.
 * Initialization and refresh both load every non-deleted payment from the repository, hand the
 * list to the base class, and also build a second collection view over all child records of those
 * payments. Filtering has two steps: FilterInfos copies SearchList into UsingSearchList and checks
 * the amount range, and FilterItem tests one payment against that copy. Read, Modify and New open
 * detail views through ViewManager, and Delete confirms, deletes and then reloads the child-record
 * view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Container;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.Paymentrecord.ViewModels;
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using System.Windows.Input;
using System.Windows.Data;
using Quabevo.Module.Repository.Interface;
using Quabevo.Core.NH;

namespace Quabevo.Module.Paymentrecord.ViewModels
{
    public class PaymentrecordListManagerViewModel : BillListManagerViewModel<PaymentrecordInfo, IPaymentrecordDetailViewModel>, IPaymentrecordListManagerViewModel
    {
        #region Property
        /// <summary>
        /// Resolved from IocApp on every get; nothing is cached here.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get 
            {
                return IocApp.Get<IContainerPaymentrecordManagerViewModel>();
            }
        }
        #endregion

        #region Constructor
        public PaymentrecordListManagerViewModel(IPaymentrecordRepository repository)
        {
            _repository = repository;
            // The DisplayName getter below always returns its own fixed text, so this assignment
            // only reaches the base setter.
            DisplayName = "付款管理";
        }
        #endregion

        #region override
        /// <summary>
        /// Supplies the payment date as the value that the base class's date handling compares.
        /// </summary>
        protected override DateTime FilterCompareDate(PaymentrecordInfo info)
        {
            return info.PaymentDate;
        }
        #endregion

        #region Public Method
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        /// <summary>
        /// Depends on ChildViewLoaded having stored the window first.
        /// </summary>
        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Close;
        }
        #endregion

        #region Fields
        protected ChildWindow _childView;
        #endregion

        #region  Properties
        /// <summary>
        /// The setter forwards to the base, but the getter ignores any assigned value and returns a
        /// constant.
        /// </summary>
        public override string DisplayName
        {
            get {
                return "付款管理";
            }
            set {
                base.DisplayName = value;
            }
        }

        /// 发票状态
        private Dictionary<string, string> _invoiceStatus;
        /// <summary>
        /// FilterItem compares each value verbatim with the InvoiceStatus search value to choose
        /// which amount comparison to apply.
        /// </summary>
        public Dictionary<string, string> InvoiceStatus
        {
            get { return _invoiceStatus; }
            private set { _invoiceStatus = value; }
        }

        /// <summary>
        /// Holds the child records of all loaded payments flattened into one sequence, and is
        /// replaced on every load.
        /// </summary>
        private ICollectionView _recordsCollectionView;

        public virtual ICollectionView RecordsCollectionView
        {
            get { return _recordsCollectionView; }
            private set { _recordsCollectionView = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Reloads the list sorted by BillNo descending, then notifies bindings, refreshes the main
        /// view and sets IsClearFilter.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            InitInfoCollectionView(() => {
                IList<PaymentrecordInfo> datas;
                // Only payments whose IsDeleted is false are loaded.
                datas = _repository.Query<PaymentrecordInfo>(x => x.IsDeleted == false).List();

                if (datas != null)
                {
                    // SelectMany flattens the nested records, so two payments with 3 and 2 records
                    // produce one view of 5 records.
                    RecordsCollectionView = CollectionViewSource.GetDefaultView(datas.SelectMany(item => item.Records));
                    RecordsCollectionView.Refresh();
                    // Each null CurrentAmount or Amount on a child record becomes 0, and this runs
                    // after the view was built and refreshed.
                    datas.Foreach(item => item.Records.Foreach(record => { record.CurrentAmount = record.CurrentAmount ?? 0; record.Amount = record.Amount ?? 0; }));
                }

                return datas;
            }, "BillNo", ListSortDirection.Descending);
            NotifyAll();
            InfoCollectionView.Refresh();
            IsClearFilter = true;
        }

        /// <summary>
        /// Sets up the invoice-status choices and the default search value before the first load,
        /// which sorts by BillNo.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            InvoiceStatus = new Dictionary<string, string>()
            {
                {"全部", ""},
                {"发票金额>付款金额", "发票金额>付款金额"},
                {"发票金额=付款金额", "发票金额=付款金额"},
                {"发票金额<付款金额", "发票金额<付款金额"}
            };
            // An empty value fails IsNotNullOrEmpty in FilterItem, so the invoice-status filter
            // starts out inactive.
            SetSearchValue("InvoiceStatus", ""); //默认
            // Uses the same loading steps as RefreshData.
            InitForViewCollection(() =>
            {
                IList<PaymentrecordInfo> datas;
                datas = _repository.Query<PaymentrecordInfo>(x => x.IsDeleted == false).List();

                if (datas != null)
                {
                    RecordsCollectionView = CollectionViewSource.GetDefaultView(datas.SelectMany(item => item.Records));
                    RecordsCollectionView.Refresh();
                    datas.Foreach(item => item.Records.Foreach(record => { record.CurrentAmount = record.CurrentAmount ?? 0; record.Amount = record.Amount ?? 0; }));
                }

                return datas;
            }, "BillNo");
        }

        /// <summary>
        /// When LockOnActive is false, base activation is skipped entirely.
        /// </summary>
        protected override void OnActivate()
        {
            if (LockOnActive)
            {
                base.OnActivate();
            }
        }

        #region CRUD
        /// <summary>
        /// Opens the read-only detail view and does nothing when no payment is selected.
        /// </summary>
        public override void Read()
        {
            PaymentrecordInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;

            ViewManager.ShowDetail<IReadPaymentrecordDetailViewModel>(DetailViewModelMode.Read, currentInfo);
        }
        public override void Modify()
        {
            PaymentrecordInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;

            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.Modify, currentInfo);
        }
        /// <summary>
        /// Needs no selection because it opens an empty detail view.
        /// </summary>
        public override void New()
        {
            ViewManager.ShowDetail<IPaymentrecordDetailViewModel>(DetailViewModelMode.New);
        }

        /// <summary>
        /// Order matters: confirm, delete through the base, reload the entity through NHibernate,
        /// then query again to rebuild the child-record view.
        /// </summary>
        public override void Delete()
        {
            PaymentrecordInfo currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;

            // Only Cancel aborts, and every other dialog result continues with the delete.
            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                return;
            base.Delete();
            ((INhRepository)_repository).Refresh(currentInfo);
            var datas = _repository.Query<PaymentrecordInfo>(x => x.IsDeleted == false).List();
             if (datas != null)
                    {
                        RecordsCollectionView = CollectionViewSource.GetDefaultView(datas.SelectMany(item => item.Records));
                        RecordsCollectionView.Refresh();
                    }
            
            MessagePopUpPanel.Show("Message_DeleteSuccessfully");
        }
        #endregion

        #region Filter
        /// <summary>
        /// The criteria are checked in turn, the first failed one returns false, and a payment
        /// passes only when every active criterion holds.
        /// </summary>
        public override bool FilterItem(BillInfo info)
        {
            var item = info as PaymentrecordInfo;
            //供应商 采用包含查询功能：供应商名称或供应商编码
            if (GetUsingSearchValue("Supplier").IsNotNullOrEmpty())
            {
                // The supplier name is checked first, and the custom number only when the name
                // does not match. For example, "ab" matches a name "ABC Ltd" without looking at
                // the number. With no name match and a null number, the payment is rejected.
                if (!item.SupplierName.ToLower().Contains(GetUsingSearchValue("Supplier").ToLower()))
                {
                    if (item.SupplierInfo.SupplierCustomNo == null)
                    {
                        return false;
                    }
                    if (!item.SupplierInfo.SupplierCustomNo.ToLower().Contains(GetUsingSearchValue("Supplier").ToLower()))
                    {
                        return false;
                    }
                }
             }

            // A payment with a null Amount skips both amount bounds and so passes the amount
            // range.
            if (item.Amount != null)
            {
                //付款金额
                if (GetUsingSearchValue("AmountStart").IsNotNullOrEmpty())
                {
                    // The bounds and the presence checks both use the UsingSearchList snapshot.
                    // Non-numeric text makes double.Parse throw.
                    if (item.Amount.GetValueOrDefault() < double.Parse(GetUsingSearchValue("AmountStart")))
                    {
                        return false;
                    }
                }
                if (GetUsingSearchValue("AmountEnd").IsNotNullOrEmpty())
                {
                    // Both bounds are inclusive, so an Amount of 100 passes a range of 100 to 100.
                    if (item.Amount.GetValueOrDefault() > double.Parse(GetUsingSearchValue("AmountEnd")))
                    {
                        return false;
                    }
                }
            }

            //付款日期
            if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty())
            {
                // Only the calendar day is compared, so a payment at 18:00 on the DateEnd day
                // still passes.
                if (item.PaymentDate.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                {
                    return false;
                }
            }
            if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty())
            {
                if (item.PaymentDate.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                {
                    return false;
                }
            }

            //发票状况
            if (GetUsingSearchValue("InvoiceStatus").IsNotNullOrEmpty())
            {
                // Filtering overwrites the item's InvoiceAmount with the sum of its invoice
                // amounts.
                item.InvoiceAmount = 0;
                item.InvoiceAmount = item.Invoices.Sum(item1 => item1.Amount);

                //发票金额>付款金额
                if ("发票金额>付款金额" == GetUsingSearchValue("InvoiceStatus"))
                {
                    // A null amount counts as 0. Invoices totalling 300 against a payment of 200
                    // pass this option.
                    if (!(item.InvoiceAmount.GetValueOrDefault() > item.Amount.GetValueOrDefault())) return false;
                }
                //发票金额=付款金额
                else if ("发票金额=付款金额" == GetUsingSearchValue("InvoiceStatus"))
                {
                    // Uses exact double equality, so totals that differ only by rounding fail this
                    // option.
                    if (!(item.InvoiceAmount.GetValueOrDefault() == item.Amount.GetValueOrDefault())) return false;
                }
                //发票金额<付款金额
                else if ("发票金额<付款金额" == GetUsingSearchValue("InvoiceStatus"))
                {
                    if (!(item.InvoiceAmount.GetValueOrDefault() < item.Amount.GetValueOrDefault())) return false;
                }
            }


            if (GetUsingSearchValue("CustomBillNo").IsNotNullOrEmpty())
            {
                // A record with a null CustomBillNo never matches. A payment passes if any of its
                // records contains the text, ignoring case.
                var datas = item.Records.Where(item1 => item1.CustomBillNo != null && item1.CustomBillNo.ToLower().Contains(GetUsingSearchValue("CustomBillNo").ToLower()));
                // Where never returns null, so in practice only the count check rejects the
                // payment.
                if (datas == null || datas.Count() <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the inputs into UsingSearchList before validating them, so FilterItem works from
        /// this copy and ignores later edits until the next call.
        /// </summary>
        public override void FilterInfos(KeyEventArgs e = null)
        {
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            if (GetUsingSearchValue("AmountStart").IsNotNullOrEmpty() && GetUsingSearchValue("AmountEnd").IsNotNullOrEmpty())
            {
                // Parses SearchList directly, which matches the copy taken just above. A minimum
                // of 500 with a maximum of 100 shows a warning and returns without filtering.
                var amountMin = double.Parse(SearchList["AmountStart"]);
                var amountMax = double.Parse(SearchList["AmountEnd"]);

                if (amountMin > amountMax)
                {
                    MessageDialogView.ShowWarning(SelfView, "请输入正确的金额查询范围！");
                    return;
                }
            }
            // Filtering runs only after the range check passes.
            base.FilterInfos(e);
        }
        #endregion
        #endregion
    }
}
