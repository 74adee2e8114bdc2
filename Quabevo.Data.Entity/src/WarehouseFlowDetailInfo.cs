/*
 * Warehouse flow detail row extending the shared flow-detail row with two parallel property sets,
 * Enter* and Out*. Each set is read from its own "enter..." or "out..." JSON keys, alongside
 * general product, quantity, amount, stock and department fields. Setting BillDate also refreshes
 * BillMonth by parsing the date into a year-month string. Quantity hides the inherited member and
 * reads null as 0. The other nullable prices and quantities pass nulls through unchanged.
 */
using System;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    [Serializable]
    public class WarehouseFlowDetailInfo : ReportFlowDetailInfo {
        /// <summary>
        /// Plain backing fields. The EnterUnitPrice, EnterQuantity, OutUnitPrice and OutQuantity
        /// properties read and write them unchanged, so a null from the input stays null.
        /// </summary>
        private double? _enterUnitPrice;
        private double? _enterQuantity;
        private double? _outUnitPrice;
        private double? _outQuantity;
        /// <summary>
        /// Backing field for Quantity, which substitutes 0 for null only on read.
        /// </summary>
        private double? _quantity;
        /// <summary>
        /// Backing field for BillMonth. The BillDate setter writes it, and the public BillMonth
        /// setter can overwrite it afterwards.
        /// </summary>
        private string _billMonth;

        #region 显示属性
        /// <summary>
        /// SearchType comes from "searchType". The untagged product properties that follow are
        /// matched by their own names.
        /// </summary>
        [JsonProperty("searchType")]
        public string SearchType {
            get;
            set;
        }

        public string BillCustomNo {
            get;
            set;
        }

        public string ProdCustomNo {
            get;
            set;
        }

        public string ProdName {
            get;
            set;
        }

        public string DescItem {
            get;
            set;
        }

        public string Unit {
            get;
            set;
        }

        public string ProdRemarks {
            get;
            set;
        }

        /// <summary>
        /// Overrides the inherited virtual BillDate, so every write, including one made by the
        /// deserializer, also updates BillMonth.
        /// </summary>
        public override string BillDate {
            get {
                return base.BillDate;
            }
            set {
                // The value is stored first because the parse below reads it back through the
                // BillDate getter, which returns base.BillDate.
                base.BillDate = value;
                DateTime dateTime;
                // TryParse uses the current culture and never throws. An unparseable, empty or
                // null date leaves BillMonth empty.
                if (!DateTime.TryParse(BillDate, out dateTime)) {
                    BillMonth = string.Empty;
                } else {
                    // A parseable date becomes a four-digit year, a hyphen and a two-digit month,
                    // dropping the day and any time.
                    BillMonth = dateTime.ToString("yyyy-MM");
                }
            }
        }

        public string ProjectName {
            get;
            set;
        }

        /// <summary>
        /// 产品属性1
        /// </summary>
        [JsonProperty("prodPropertyValue1")]
        public string ProdPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性2
        /// </summary>
        [JsonProperty("prodPropertyValue2")]
        public string ProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性3
        /// </summary>
        [JsonProperty("prodPropertyValue3")]
        public string ProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性4
        /// </summary>
        [JsonProperty("prodPropertyValue4")]
        public string ProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性5
        /// </summary>
        [JsonProperty("prodPropertyValue5")]
        public string ProdPropValue5 {
            get;
            set;
        }

        /// <summary>
        /// The Enter* properties start here, each read from an "enter..." key. The Out* block
        /// further down mirrors them with "out..." keys.
        /// </summary>
        [JsonProperty("enterDisplayBillNo")]
        public string EnterBillCustomNo {
            get;
            set;
        }

        [JsonProperty("enterProdCustomNo")]
        public string EnterProdCustomNo {
            get;
            set;
        }

        [JsonProperty("enterProdName")]
        public string EnterProdName {
            get;
            set;
        }

        [JsonProperty("enterProdDescItem")]
        public string EnterDescItem {
            get;
            set;
        }

        [JsonProperty("enterProdUnit")]
        public string EnterUnit {
            get;
            set;
        }

        /// <summary>
        /// Prices and quantities on both sides are nullable doubles while amounts are nullable
        /// decimals, so combining them needs a conversion.
        /// </summary>
        [JsonProperty("enterProdUnitPrice")]
        public double? EnterUnitPrice {
            get { return this._enterUnitPrice; }
            set { this._enterUnitPrice = value; }
        }

        [JsonProperty("enterProdRemarks")]
        public string EnterProdRemark {
            get;
            set;
        }

        [JsonProperty("enterProdQuantity")]
        public double? EnterQuantity {
            get { return this._enterQuantity; }
            set { this._enterQuantity = value; }
        }

        [JsonProperty("enterProdAmount")]
        public decimal? EAmount {
            get;
            set;
        }

        /// <summary>
        /// 经办人（我方收货人）
        /// </summary>
        public string EnterName {
            get;
            set;
        }

        /// <summary>
        /// 供应商
        /// </summary>
        [JsonProperty("enterSupplierName")]
        public string EnterSupplierName {
            get;
            set;
        }

        /// <summary>
        /// 客户
        /// </summary>
        [JsonProperty("EnterCustomerName")]
        public string EnterCustomerName {
            // This JsonProperty key starts with an upper-case letter, unlike its neighbours.
            // Newtonsoft.Json matches keys case-insensitively when reading but writes the key
            // exactly as given.
            get;
            set;
        }

        /// <summary>
        /// 其他往来单位
        /// </summary>
        [JsonProperty("enterOtherName")]
        public string EnterOtherName {
            get;
            set;
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("enterProjName")]
        public string EnterProjectName {
            get;
            set;
        }

        /// <summary>
        /// EnterBillDate and OutBillDate are strings separate from BillDate and do not update
        /// BillMonth.
        /// </summary>
        [JsonProperty("enterDate")]
        public string EnterBillDate {
            get;
            set;
        }

        /// <summary>
        /// 产品属性1
        /// </summary>
        [JsonProperty("enterProdPropertyValue1")]
        public string EnterProdPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性2
        /// </summary>
        [JsonProperty("enterProdPropertyValue2")]
        public string EnterProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性3
        /// </summary>
        [JsonProperty("enterProdPropertyValue3")]
        public string EnterProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性4
        /// </summary>
        [JsonProperty("enterProdPropertyValue4")]
        public string EnterProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性5
        /// </summary>
        [JsonProperty("enterProdPropertyValue5")]
        public string EnterProdPropValue5 {
            get;
            set;
        }

        /// <summary>
        /// The Out* properties start here, read from "out..." keys. OutUserDepartment is separate
        /// from the untagged UseDepartment below.
        /// </summary>
        [JsonProperty("outDisplayBillNo")]
        public string OutBillCustomNo {
            get;
            set;
        }

        [JsonProperty("outProdCustomNo")]
        public string OutProdCustomNo {
            get;
            set;
        }

        [JsonProperty("outProdName")]
        public string OutProdName {
            get;
            set;
        }

        [JsonProperty("outProdDescItem")]
        public string OutDescItem {
            get;
            set;
        }

        [JsonProperty("outProdUnit")]
        public string OutUnit {
            get;
            set;
        }

        [JsonProperty("outProdRemarks")]
        public string OutProdRemark {
            get;
            set;
        }

        [JsonProperty("outProdUnitPrice")]
        public double? OutUnitPrice {
            get { return this._outUnitPrice; }
            set { this._outUnitPrice = value; }
        }

        [JsonProperty("outProdQuantity")]
        public double? OutQuantity {
            get { return this._outQuantity; }
            set { this._outQuantity = value; }
        }

        /// <summary>
        /// OAmount, like EAmount, stays null when its key is absent. Amount below is non-nullable
        /// and defaults to 0.
        /// </summary>
        [JsonProperty("outProdAmount")]
        public decimal? OAmount {
            get;
            set;
        }

        /// <summary>
        /// 经办人（我方发货人）
        /// </summary>
        public string OutName {
            get;
            set;
        }

        /// <summary>
        /// 使用部门
        /// </summary>
        [JsonProperty("outUserDepartment")]
        public string OutUserDepartment {
            get;
            set;
        }

        /// <summary>
        /// 客户
        /// </summary>
        [JsonProperty("outCustomerName")]
        public string OutCustomerName {
            get;
            set;
        }

        /// <summary>
        /// 供应商
        /// </summary>
        [JsonProperty("outSupplierName")]
        public string OutSupplierName {
            get;
            set;
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        [JsonProperty("outProjName")]
        public string OutProjectName {
            get;
            set;
        }

        [JsonProperty("outDate")]
        public string OutBillDate {
            get;
            set;
        }

        /// <summary>
        /// 产品属性1
        /// </summary>
        [JsonProperty("outProdPropertyValue1")]
        public string OutProdPropValue1 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性2
        /// </summary>
        [JsonProperty("outProdPropertyValue2")]
        public string OutProdPropValue2 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性3
        /// </summary>
        [JsonProperty("outProdPropertyValue3")]
        public string OutProdPropValue3 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性4
        /// </summary>
        [JsonProperty("outProdPropertyValue4")]
        public string OutProdPropValue4 {
            get;
            set;
        }

        /// <summary>
        /// 产品属性5
        /// </summary>
        [JsonProperty("outProdPropertyValue5")]
        public string OutProdPropValue5 {
            get;
            set;
        }

        public double? Quantity {
            // Hides the inherited Quantity and reads null as 0, so an absent quantity reads 0
            // here, while base-typed code reads the base member.
            get { return this._quantity == null ? 0 : this._quantity; }
            set { this._quantity = value; }
        }

        /// <summary>
        /// Amount is non-nullable, so it reads 0 when no value was given.
        /// </summary>
        public decimal Amount {
            get;
            set;
        }

        /// <summary>
        /// StockSurplus, FlowTime, OutReason, UseDepartment and UsePerson carry no JsonProperty and
        /// are matched by their own names.
        /// </summary>
        public decimal StockSurplus {
            get;
            set;
        }

        public string FlowTime {
            get;
            set;
        }

        public string OutReason {
            get;
            set;
        }

        /// <summary>
        /// 成本归属部门(领用部门)
        /// </summary>
        public string UseDepartment {
            get;
            set;
        }

        /// <summary>
        /// 领用人
        /// </summary>
        public string UsePerson {
            get;
            set;
        }

        /// <summary>
        /// BillDate1 is an independent nullable DateTime; setting BillDate neither parses into it
        /// nor clears it.
        /// </summary>
        public DateTime? BillDate1 {
            get;
            set;
        }

        /// <summary>
        /// Normally set by the BillDate setter. Writing BillMonth directly, or a later "BillMonth"
        /// key in the input, replaces the derived month without touching BillDate.
        /// </summary>
        public string BillMonth {
            get { return this._billMonth; }
            set { this._billMonth = value; }
        }
        #endregion
    }
}
