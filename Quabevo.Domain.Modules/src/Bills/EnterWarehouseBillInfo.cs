/*
 * Extends the bill with an entry date, a parent bill, product lines and product numbers. Assigning
 * ProdInfos also builds UIProdInfos as a new ObservableCollection holding the same line objects,
 * so a screen can add and remove lines without touching the stored list. ResetObservableCollection
 * later copies those lines back, and New gives a bill dated now with empty lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 入库单；ProdInfos is what is stored, UIProdInfos the copy the screen edits.
    /// </summary>
    public class EnterWarehouseBillInfo : BillInfo
    {
        private DateTime? _enterDate;
        private IList<ProdInfoOfEnterWarehouse> _prodInfos;
        private IList<string> _prodNos;

        /// <summary>
        /// 入库日期
        /// </summary>
        public virtual DateTime? EnterDate
        {
            get { return _enterDate; }
            set
            {
                _enterDate = value;
                NotifyOfPropertyChange(() => EnterDate);
            }
        }

        public virtual IList<ProdInfoOfEnterWarehouse> UIProdInfos { get; set; }

        private LightBillInfo _superiorInfo;

        /// <summary>
        /// 上级单据
        /// </summary>
        public virtual LightBillInfo SuperiorInfo
        {
            get { return _superiorInfo; }
            set
            {
                _superiorInfo = value;
                NotifyOfPropertyChange(() => SuperiorInfo);
            }
        }

        /// <summary>
        /// 入库产品；赋值时UIProdInfos随之重建
        /// </summary>
        public virtual IList<ProdInfoOfEnterWarehouse> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);
                if (_prodInfos == null) return;
                // The collection copies the list's items, not the list itself. The line objects
                // are shared, but adding or removing in UIProdInfos leaves _prodInfos unchanged.
                // Assigning null skips this step, so UIProdInfos keeps its previous contents.
                UIProdInfos = new ObservableCollection<ProdInfoOfEnterWarehouse>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }

        public virtual IList<string> ProdNos
        {
            get { return _prodNos; }
            set
            {
                _prodNos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        }

        /// <summary>
        /// ProdInfos is refilled in place from the screen's list.
        /// </summary>
        public override void ResetObservableCollection()
        {
            // Clear runs first, so ProdInfos and UIProdInfos must be different instances, or both
            // end up empty. The stored list keeps its identity, and no ProdInfos notification is
            // raised.
            ProdInfos.Clear();
            foreach (var prod in UIProdInfos)
            {
                ProdInfos.Add(prod);
            }
        }

        /// <summary>
        /// Starts dated now, with a new supplier and empty lists.
        /// </summary>
        public static EnterWarehouseBillInfo New()
        {
            // ProdInfos is set through its setter, so UIProdInfos starts as an empty
            // ObservableCollection.
            return new EnterWarehouseBillInfo
            {
                EnterDate = DateTime.Now,
                SupplierInfo = Suppliers.SupplierInfo.New(),
                ProdInfos = new List<ProdInfoOfEnterWarehouse>(),
                ProdNos = new List<string>(),
                AttachmentInfos = new List<AttachmentInfoOfBill>()
            };
        }
    }
}
