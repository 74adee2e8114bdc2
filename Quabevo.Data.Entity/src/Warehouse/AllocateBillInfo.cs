/*
 * Represents a stock transfer bill between an outgoing and an incoming warehouse, with its rows
 * held in UIProdInfos and their numbers joined in ProdNos. New creates a bill dated today with an
 * empty row collection. Copy builds on New and brings over remarks and rows. AddProdInfo appends a
 * catalog product to both the row collection and ProdNos. Properties notify on change, except
 * ProdCustomNo and ProdName.
 */
using System;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    /// <summary>
    /// 库存调拨
    /// </summary>
    public class AllocateBillInfo : BillInfoWithProd<ProdInfoOfAllocate>
    {
        private DateTime? _allocateDate;
        private string _enterStoreRoom;
        private string _outStoreRoom;

        public static AllocateBillInfo New()
        {
            // UIProdInfos starts as an empty collection rather than null, which AddProdInfo relies
            // on when it calls Add.
            AllocateBillInfo info = new AllocateBillInfo
            {
                AllocateDate = DateTime.Today,
                UIProdInfos = new System.Collections.ObjectModel.ObservableCollection<ProdInfoOfAllocate>(),
                ProdNos = string.Empty,
            };
            return info;
        }

        public static AllocateBillInfo Copy(AllocateBillInfo info)
        {
            // Starts from New, so the copy is dated today rather than with the source's date, and
            // its bill number, warehouses and contact are left unset. Rows are copied one by one
            // through ProdInfoOfAllocate.Copy. If the source has no row collection, the copy keeps
            // its empty one and an empty ProdNos. A null info throws NullReferenceException.
            AllocateBillInfo newInfo = AllocateBillInfo.New();
            newInfo.Remarks = info.Remarks;
            if (info.UIProdInfos != null)
            {
                newInfo.UIProdInfos = new System.Collections.ObjectModel.ObservableCollection<ProdInfoOfAllocate>(
                    info.UIProdInfos.ToList().Select(ProdInfoOfAllocate.Copy).ToList());
                newInfo.ProdNos = info.ProdNos;
            }
            return newInfo;
        }

        [JsonProperty("billNo")]
        public virtual string BillNo
        {
            get
            {
                return this._billNo;
            }
            set
            {
                this._billNo = value;
                this.NotifyOfPropertyChange(() => this.BillNo);
            }
        }

        [JsonProperty("allocDate")]
        public DateTime? AllocateDate
        {
            get
            {
                return _allocateDate;
            }
            set
            {
                _allocateDate = value;
                this.NotifyOfPropertyChange(() => this.AllocateDate);
            }
        }

        /// <summary>
        /// 调入仓库
        /// </summary>
        [JsonProperty("warehouseNameIn")]
        public string EnterStoreRoom
        {
            get
            {
                return _enterStoreRoom;
            }
            set
            {
                _enterStoreRoom = value;
                this.NotifyOfPropertyChange(() => this.EnterStoreRoom);
            }
        }

        /// <summary>
        /// 调出仓库
        /// </summary>
        [JsonProperty("warehouseNameOut")]
        public string OutStoreRoom
        {
            get
            {
                return _outStoreRoom;
            }
            set
            {
                _outStoreRoom = value;
                this.NotifyOfPropertyChange(() => this.OutStoreRoom);
            }
        }

        [JsonProperty("remarks")]
        public override string Remarks
        {
            get
            {
                return base.Remarks;
            }
            set
            {
                base.Remarks = value;
                this.NotifyOfPropertyChange(() => this.Remarks);
            }
        }

        [JsonProperty("ourContacterName")]
        public virtual string OurContacterName
        {
            get
            {
                return _ourContacterName;
            }

            set
            {
                _ourContacterName = value;
                this.NotifyOfPropertyChange(() => this.OurContacterName);
            }
        }

        public override void AddProdInfo(ProdInfo prodInfo)
        {
            if (prodInfo == null)
            {
                return;
            }

            // ProdNos is a comma-joined list of UsingProdNo values: starting empty, adding A gives
            // A, then adding B gives A,B. Adding the same product twice lists it twice and adds
            // two rows.
            if (!string.IsNullOrEmpty(this.ProdNos))
            {
                this.ProdNos = this.ProdNos + "," + prodInfo.UsingProdNo;
            }
            else
            {
                this.ProdNos = prodInfo.UsingProdNo;
            }
            this.UIProdInfos.Add(ProdInfoOfAllocate.Copy(prodInfo));
        }

        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

    }
}
