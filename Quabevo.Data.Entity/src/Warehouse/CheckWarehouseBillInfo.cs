/*
 * Holds one stock-check bill: its number, date, warehouse, status, operator and the product lines
 * being counted. JSON names match the server's fields, and change notification keeps bound views
 * current. New creates a blank bill dated today, in the Checking state, with an empty line list.
 * Copy builds on New and brings over the header, the contact fields and copied lines. AddProdInfo
 * keeps the comma-separated ProdNos string and the UIProdInfos collection in step, adding one
 * entry to each per product.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.ProductInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class CheckWarehouseBillInfo : BillInfoWithProd<ProdInfoOfCheckWarehouse>, ICacheEntity
    {
        #region Field

        private DateTime? _checkDate;
        private CheckWarehouseStatus _checkStatus;
        private string _storeRoom;

        #endregion

        #region 属性

        public override decimal BillType
        {
            get { return 7.5m; }
        }

        /// <summary>
        /// Sent and read as checkNo, the same JSON name the lines use for FK_BILL_NO.
        /// </summary>
        [JsonProperty("checkNo")]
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

        [JsonProperty("checkDate")]
        public DateTime? CheckDate
        {
            get
            {
                return this._checkDate;
            }
            set
            {
                this._checkDate = value;
                this.NotifyOfPropertyChange(() => this.CheckDate);
            }
        }

        [JsonProperty("warehouseName")]
        public virtual string StoreRoom
        {
            get
            {
                return this._storeRoom;
            }
            set
            {
                this._storeRoom = value;
                this.NotifyOfPropertyChange(() => this.StoreRoom);
            }
        }

        [JsonProperty("checkStatus")]
        public CheckWarehouseStatus CheckStatus
        {
            get { return this._checkStatus; }
            set
            {
                this._checkStatus = value;
                this.NotifyOfPropertyChange(() => this.CheckStatus);
            }
        }

        [JsonProperty("remarks")]
        public override string Remarks
        {
            get { return this._remarks; }
            set
            {
                this._remarks = value;
                this.NotifyOfPropertyChange(() => this.Remarks);
            }
        }

        /// <summary>
        /// The check operator travels as checkOperator in JSON but is stored in the
        /// OurContacterName column.
        /// </summary>
        [JsonProperty("checkOperator")]
        public virtual string OurContacterName
        {
            get
            {
                return this._ourContacterName;
            }
            set
            {
                this._ourContacterName = value;
                this.NotifyOfPropertyChange(() => this.OurContacterName);
            }
        }

        /// <summary>
        /// These two have no change notification and no JSON name attribute, and the mapper gives
        /// them no column.
        /// </summary>
        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        #endregion

        #region 方法

        /// <summary>
        /// 新建一个信息
        /// </summary>
        /// <returns></returns>
        public static CheckWarehouseBillInfo New()
        {
            // UIProdInfos and ProdNos start non-null, which AddProdInfo relies on when it appends
            // to both.
            var info = new CheckWarehouseBillInfo
            {
                CheckDate = DateTime.Today,
                UIProdInfos = new ObservableCollection<ProdInfoOfCheckWarehouse>(),
                CheckStatus = CheckWarehouseStatus.Checking,
                ProdNos = string.Empty
            };

            return info;
        }

        /// <summary>
        /// 复制一个新的信息
        /// </summary>
        /// <returns></returns>
        public static CheckWarehouseBillInfo Copy(CheckWarehouseBillInfo info)
        {
            // Because the copy starts from New, BillNo is not carried over, and the copy gets
            // today's date and the Checking status whatever the source had.
            var newInfo = New();

            newInfo.StoreRoom = info.StoreRoom;
            newInfo.Remarks = info.Remarks;

            newInfo.OurName = info.OurName;
            newInfo.OurContacterName = info.OurContacterName;
            newInfo.OurIsMr = info.OurIsMr;
            newInfo.OurTelNo = info.OurTelNo;

            if (info.UIProdInfos != null)
            {
                // Each line goes through the Copy overload that takes a ProdInfoOfCheckWarehouse,
                // which keeps its system quantity. If the source has no line collection, the copy
                // keeps New's empty list and empty ProdNos.
                newInfo.UIProdInfos = new ObservableCollection<ProdInfoOfCheckWarehouse>(info.UIProdInfos.ToList().Select(ProdInfoOfCheckWarehouse.Copy));
                newInfo.ProdNos = info.ProdNos;
            }

            return newInfo;
        }

        /// <summary>
        /// 重新生成每个ObservableCollection实例
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        public override void AddProdInfo(ProdInfo prodInfo)
        {
            // A null product is ignored, and ProdNos and the lines stay unchanged.
            if (prodInfo == null)
            {
                return;
            }

            // Example: with ProdNos empty, adding P1 gives P1, and adding P2 then gives P1,P2.
            // There is no duplicate check, so a product added twice is listed twice.
            if (!string.IsNullOrEmpty(ProdNos))
            {
                ProdNos = ProdNos + "," + prodInfo.UsingProdNo;
            }
            else
            {
                ProdNos = prodInfo.UsingProdNo;
            }

            // The line copy takes its system quantity from the product's current stock.
            UIProdInfos.Add(ProdInfoOfCheckWarehouse.Copy(prodInfo));
        }

        #endregion
    }
}
