using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 出库单；ProdInfos is what is stored, UIProdInfos the copy the screen edits.
    /// </summary>
    public class OutWarehouseBillInfo : BillInfo
    {
        private DateTime? _outDate;
        private IList<ProdInfoOfOutWarehouse> _prodInfos;

        /// <summary>
        /// 出库日期
        /// </summary>
        public virtual DateTime? OutDate
        {
            get { return _outDate; }
            set
            {
                _outDate = value;
                NotifyOfPropertyChange(() => OutDate);
            }
        }

        public virtual IList<ProdInfoOfOutWarehouse> UIProdInfos { get; set; }

        /// <summary>
        /// 出库产品；赋值时UIProdInfos随之重建
        /// </summary>
        public virtual IList<ProdInfoOfOutWarehouse> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);
                if (_prodInfos == null) return;
                UIProdInfos = new ObservableCollection<ProdInfoOfOutWarehouse>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }

        /// <summary>
        /// ProdInfos is refilled in place from the screen's list.
        /// </summary>
        public override void ResetObservableCollection()
        {
            ProdInfos.Clear();
            foreach (var prod in UIProdInfos)
            {
                ProdInfos.Add(prod);
            }
        }

        /// <summary>
        /// Starts dated now, with an empty product list.
        /// </summary>
        public static OutWarehouseBillInfo New()
        {
            return new OutWarehouseBillInfo
            {
                OutDate = DateTime.Now,
                ProdInfos = new List<ProdInfoOfOutWarehouse>()
            };
        }
    }
}
