/*
 * Row entity for purchase warehouse-entry statistics. It holds the entry date, bill number,
 * product number, custom number and name, plus nullable totals for entered quantity, amount and
 * remaining quantity. Every setter stores the value and then raises a change notification for its
 * own property only, so bound views update field by field and no property depends on another. The
 * nullable date and decimals allow a row to carry no value for these fields.
 */
namespace Quabevo.View.PurchaseOrderBill.ViewModels
{
    using System;
    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service;
    using Quabevo.View.Interface.PurchaseOrderBill;

    /// <summary>
    /// 采购入库统计实体
    /// </summary>
    public class EnterWarehouseJournal : NotifyEntity
    {
        /// <summary>
        /// Nullable, so a row can have no entry date.
        /// </summary>
        private DateTime? _enterDate;
        private String _billNo;
        private String _prodno;
        private String _prodcustomno;
        private String _prodname;
        /// <summary>
        /// The three totals are nullable decimals; null means no value and is distinct from zero.
        /// </summary>
        private decimal? _totalEnterQuantity;
        private decimal? _totalAmount;
        private decimal? _remainQuantity;

        public DateTime? EnterDate
        {
            get { return _enterDate; }
            set
            {
                _enterDate = value;
                NotifyOfPropertyChange(() => EnterDate);
            }
        }

        public String BillNo
        {
            get { return _billNo; }
            set
            {
                _billNo = value;
                NotifyOfPropertyChange(() => BillNo);
            }

        }
        /// <summary>
        /// Backed by the lower-case field _prodno; the setter notifies under the property name
        /// ProdNo.
        /// </summary>
        public String ProdNo
        {
            get { return _prodno; }
            set
            {
                _prodno = value;
                NotifyOfPropertyChange(() => ProdNo);
            }
        }

        public String ProdCustomNo
        {
            get { return _prodcustomno; }
            set
            {
                _prodcustomno = value;
                NotifyOfPropertyChange(() => ProdCustomNo);
            }
        }

        public String ProdName
        {
            get { return _prodname; }
            set
            {
                _prodname = value;
                NotifyOfPropertyChange(() => ProdName);
            }
        }

        /// <summary>
        /// Stored as given; nothing here computes or checks it against the amount or the remaining
        /// quantity.
        /// </summary>
        public decimal? TotalEnterQuantity
        {
            get { return _totalEnterQuantity; }
            set
            {
                _totalEnterQuantity = value;
                NotifyOfPropertyChange(() => TotalEnterQuantity);
            }
        }

        public decimal? TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                _totalAmount = value;
                NotifyOfPropertyChange(() => TotalAmount);
            }
        }

        public decimal? RemainQuantity
        {
            get { return _remainQuantity; }
            set
            {
                _remainQuantity = value;
                NotifyOfPropertyChange(() => RemainQuantity);
            }
        }


        public override void ResetObservableCollection()
        {
            throw new NotImplementedException();
        }
    }
}
