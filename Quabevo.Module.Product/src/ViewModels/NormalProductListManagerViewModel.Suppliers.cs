/*
 * Builds, for the selected product, two supplier lists shown by the product list manager:
 * suppliers linked to the product with their latest purchase-order price, and suppliers whose
 * contract covers today. It also opens read-only dialogs for warehouse bills, suppliers and
 * contracts. Both lists come from raw SQL run through GetData, matched against supplier entities
 * loaded from the repositories, and cached per ProdNo in two dictionaries; needRefresh rebuilds
 * each cache from scratch. InitSupplier is the entry point and must fill the available suppliers
 * before the contracted ones, because contract rows resolve their supplier from SupplierInfos. It
 * also stores the selected product in _currentInfo, which OrderFromContractSupplier reads later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.Infrastructure.Criterion;
using Quabevo.Module.Repository.Interface;
using System.Windows;
using Autofac;
using Quabevo.Module.Interface.WarehouseBill.Repositories;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.Interface.BaseBill.Repositories;
using System.Collections;
using NHibernate;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Contract.Repositories;
using Quabevo.Module.Interface.Contract.ViewModels;
using System.Data;

namespace Quabevo.Module.Product.ViewModels
{
    internal partial class NormalProductListManagerViewModel : NormalStatusListManagerViewModel<ProdInfo>, INormalProductListManagerViewModel
    {
        /// <summary>
        /// 查看产品出入库情况
        /// </summary>
        /// <param name="info">查看产品出入库情况</param>
        public void ReadWareHouseBill(WareHouseHis info)
        {
            // Only the exact literal selects the inbound bill; every other Billtype, including
            // null or empty, is opened as an outbound bill.
            if (info.Billtype == "入库")
            {
                var readViewModel = Core.Container.IocApp.Get<IOnlyReadEnterWarehouseBillDetailViewModel>();
                // The bill is looked up by number as the inbound entity type; the view model is
                // set to read-only before InitRead and before the dialog is shown.
                var warehouseBillInfo = Core.Container.IocApp.Get<IWarehouseBillRepository>().GetByNo<EnterWarehouseBillInfo>(info.BillNo);
                readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
                readViewModel.InitRead(warehouseBillInfo);
                Shell.Interface.ViewModels.ViewManager.ShowDialog(readViewModel);
            }
            else
            {
                var readViewModel = Core.Container.IocApp.Get<IOnlyReadOutWarehouseBillDetailViewModel>();
                // Same sequence as the inbound branch, but with the outbound read-only view model
                // and the outbound bill entity type.
                var warehouseBillInfo = Core.Container.IocApp.Get<IWarehouseBillRepository>().GetByNo<OutWarehouseBillInfo>(info.BillNo);
                readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
                readViewModel.InitRead(warehouseBillInfo);
                Shell.Interface.ViewModels.ViewManager.ShowDialog(readViewModel);
            }
        }

        #region 供应商

        /// <summary>
        /// Suppliers for the current product, held as copies of SupplierAllInfos entries with
        /// LastOrderPrice filled in; SupplierAllInfos holds every non-deleted supplier and is
        /// reloaded only on refresh or when it is still null.
        /// </summary>
        public List<SupplierInfo> SupplierInfos { set; get; }
        public List<SupplierInfo> SupplierAllInfos { set; get; }

        public System.ComponentModel.ICollectionView SupplierInfosCollectionView { get; set; }

        /// <summary>
        /// Suppliers with a contract covering today for the current product; InitContractedSupplier
        /// replaces the list instance on each call.
        /// </summary>
        public List<ContractSupplierHis> ContractedSupplierInfos { set; get; }
        public System.ComponentModel.ICollectionView ContractedSupplierInfosCollectionView { get; set; }

        public bool IsShowRelateSupplierGuideKnown
        {
            get
            {
                // The settings file is loaded on every read of this property, even when the shell
                // check below returns false.
                var setting = Core.ViewModelComponent.Special.AppSetting.LoadData(Core.NH.UnitOfWork.AppSettingPath);
                // The result is true only when the shell's IsShowDemoDeleteBt is true and
                // RelateSupplierGuideKnown in the settings is false.
                if (!Core.Container.IocApp.Get<Shell.Interface.ViewModels.IShellViewModel>().IsShowDemoDeleteBt)
                {
                    return false;
                }

                return !setting.RelateSupplierGuideKnown;
            }
        }

        /// <summary>
        /// 历史供应商合同数据
        /// </summary>
        IDictionary<string, IList<ContractSupplierHis>> ContractSupplierHisDic { get; set; }

        /// <summary>
        /// Cache of available-supplier lists keyed by ProdNo, filled by InitAvailableSupplier so
        /// that switching back to a product skips the SQL query.
        /// </summary>
        IDictionary<string, IList<SupplierInfo>> SupplierHisDic { get; set; }

        /// <summary>
        /// 初始供应商（可用的和可签合同的）
        /// </summary>
        void InitSupplier(bool needRefresh = false)
        {
            // The field set here is used later by OrderFromContractSupplier. RefreshCollectionView
            // runs even when no product is selected, so the views are refreshed with whatever
            // lists the properties hold.
            _currentInfo = GetCurrentInfo();
            if (_currentInfo != null)
            {
                // Order matters: InitContractedSupplier looks up supplier entities in the
                // SupplierInfos list filled by this call.
                InitAvailableSupplier(needRefresh);
                InitContractedSupplier(needRefresh);
            }
            RefreshCollectionView();
        }

        /// <summary>
        /// 供应商报价数据
        /// </summary>
        List<SupplierHis> GetSupplierData(ProdInfo currentInfo)
        {
            var datas = new List<SupplierHis>();
            // A null ProdNo becomes an empty string, and single quotes are doubled so the value
            // stays inside the SQL literal, e.g. O'Neil becomes O''Neil.
            var prodNo = (currentInfo.ProdNo ?? string.Empty).Replace("'", "''");

            var sb = new StringBuilder();
            sb.AppendLine("select a.SupplierNo,c.UnitPrice from SUPPLIER_INFO a");
            // A supplier joins when deleting its SupplierNo from the product's SupplierNos string
            // shortens it by exactly one SupplierNo length. E.g. SupplierNos "S01,S02" and
            // SupplierNo "S02": the replace gives "S01,", and 7 - 4 = 3, which is the length of
            // "S02", so the row matches.
            sb.AppendLine(string.Format("INNER JOIN PROD_INFO b on length(b.SupplierNos)-length(replace(b.SupplierNos,a.SupplierNo,''))=length(a.SupplierNo) and b.ProdNo='{0}'", prodNo));
            sb.AppendLine("left join ");
            sb.AppendLine("(");
            // Inner subquery: for each SupplierName, the highest BillNo among non-deleted purchase
            // orders holding this product. The outer query takes the maximum UnitPrice of the
            // product on that bill.
            sb.AppendLine("\tselect max(a.UnitPrice) UnitPrice,b.SupplierName from BILL_PROD_INFO a ");
            sb.AppendLine("\tinner join ");
            sb.AppendLine("\t(");
            sb.AppendLine("\t\tselect b.SupplierName,max(b.BillNo) BillNo from BILL_PROD_INFO a");
            sb.AppendLine("\t\tinner join BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo and b.IsDeleted=0");
            sb.AppendLine(string.Format("\t\twhere a.ProdNo='{0}'", prodNo));
            sb.AppendLine("\t\tgroup by b.SupplierName");
            sb.AppendLine("\t) b on a.FK_BILL_NO=b.BillNo");
            sb.AppendLine(string.Format("  where a.ProdNo='{0}'", prodNo));
            sb.AppendLine("\tgroup by b.SupplierName");
            // This is a left join on SupplierName, so a linked supplier with no purchase order
            // still appears, with a null UnitPrice.
            sb.AppendLine(")c on a.SupplierName=c.SupplierName");

            // When GetData returns null, the method returns an empty list.
            var data = GetData(sb.ToString());
            if (data != null)
            {
                datas.Clear();
                SupplierHis info;
                foreach (DataRow dr in data.Rows)
                {
                    info = new SupplierHis()
                    {
                        UnitPrice = ConvertToNullable<decimal?>(dr["UnitPrice"]),
                        SupplierNo = dr["SupplierNo"].ToString()
                    };
                    datas.Add(info);
                }
            }

            return datas;
        }

        /// <summary>
        /// 可用供应商
        /// </summary>
        void InitAvailableSupplier(bool needRefresh = false)
        {
            // SupplierInfos always gets a fresh list, so adding to it never changes a list already
            // stored in the cache.
            var currentInfo = GetCurrentInfo();
            SupplierInfos = new List<SupplierInfo>();
            if (currentInfo == null)
            {
                SupplierInfos.Clear();
                return;
            }

            if (needRefresh)
            {
                // A refresh reloads all suppliers and replaces the whole cache dictionary, which
                // drops the cached lists of every product, not only the current one.
                SupplierAllInfos = Core.Container.IocApp.Get<ISupplierRepository>().CreateQuery(@"from SupplierInfo where IsDeleted=0").List<SupplierInfo>().ToList();
                SupplierHisDic = new Dictionary<string, IList<SupplierInfo>>();
                if (SupplierHisDic.ContainsKey(currentInfo.ProdNo))
                {
                    SupplierHisDic.Remove(currentInfo.ProdNo);
                }

                var list = GetSupplierData(currentInfo);
                foreach (var supHis in list)
                {
                    // SingleOrDefault throws if two loaded suppliers share a SupplierNo. A number
                    // not found among loaded suppliers gives null from CopySupplierInfo, and that
                    // row is skipped.
                    var info = CopySupplierInfo(SupplierAllInfos.SingleOrDefault(supp => supp.SupplierNo == supHis.SupplierNo));
                    if (info != null)
                    {
                        info.LastOrderPrice = supHis.UnitPrice;
                        SupplierInfos.Add(info);
                    }
                }
                // The cache stores the same list instance that SupplierInfos now references.
                SupplierHisDic.Add(currentInfo.ProdNo, SupplierInfos);
            }
            else
            {
                if (SupplierAllInfos == null)
                {
                    SupplierAllInfos = Core.Container.IocApp.Get<ISupplierRepository>().CreateQuery(@"from SupplierInfo where IsDeleted=0").List<SupplierInfo>().ToList();
                }
                if (SupplierHisDic == null)
                {
                    SupplierHisDic = new Dictionary<string, IList<SupplierInfo>>();
                }
                if (SupplierHisDic.ContainsKey(currentInfo.ProdNo))
                {
                    // A cache hit copies the entries into the new list, but the SupplierInfo
                    // objects themselves are shared with the cache.
                    SupplierInfos.AddRange(SupplierHisDic[currentInfo.ProdNo].ToList());
                    return;
                }

                var list = GetSupplierData(currentInfo);
                foreach (var supHis in list)
                {
                    var info = CopySupplierInfo(SupplierAllInfos.SingleOrDefault(supp => supp.SupplierNo == supHis.SupplierNo));
                    if (info != null)
                    {
                        info.LastOrderPrice = supHis.UnitPrice;
                        SupplierInfos.Add(info);
                    }
                }
                SupplierHisDic.Add(currentInfo.ProdNo, SupplierInfos);
            }
        }

        /// <summary>
        /// 拷贝信息
        /// </summary>
        SupplierInfo CopySupplierInfo(SupplierInfo source)
        {
            if (source == null)
            {
                return null;
            }
            // After Clone, each property is assigned from the source. Collection properties such
            // as ContacterInfos and AttachmentInfos are assigned by reference, so the copy and the
            // source share them. Callers overwrite LastOrderPrice afterwards.
            var target = source.Clone();
            target.BusinessAddress = source.BusinessAddress;
            target.AttachmentInfos = source.AttachmentInfos;
            target.BankAccount = source.BankAccount;
            target.BusinessModeCode = source.BusinessModeCode;
            target.BusinessModeText = source.BusinessModeText;
            target.CityCode = source.CityCode;
            target.CityText = source.CityText;
            target.ComSite = source.ComSite;
            target.ContacterInfos = source.ContacterInfos;
            target.FaxCountryNo = source.FaxCountryNo;
            target.FaxNationalNo = source.FaxNationalNo;
            target.FaxNo = source.FaxNo;
            target.GroupCode = source.GroupCode;
            target.GroupInfo = source.GroupInfo;
            target.Id = source.Id;
            target.IsDeleted = source.IsDeleted;
            target.IsDemo = source.IsDemo;
            target.LastOrderPrice = source.LastOrderPrice;
            target.LegalRepresentative = source.LegalRepresentative;
            target.OpeningBank = source.OpeningBank;
            target.PostCode = source.PostCode;
            target.PropValue1 = source.PropValue1;
            target.PropValue2 = source.PropValue2;
            target.PropValue3 = source.PropValue3;
            target.ProvinceCode = source.ProvinceCode;
            target.ProvinceText = source.ProvinceText;
            target.RegisteredCapital = source.RegisteredCapital;
            target.RegisteredCapitalCurrencyCode = source.RegisteredCapitalCurrencyCode;
            target.RegisteredCapitalCurrencyText = source.RegisteredCapitalCurrencyText;
            target.RegisteredCapitalUnitCode = source.RegisteredCapitalUnitCode;
            target.RegisteredCapitalUnitText = source.RegisteredCapitalUnitText;
            target.Remarks = source.Remarks;
            target.SupplierCustomNo = source.SupplierCustomNo;
            target.SupplierName = source.SupplierName;
            target.SupplierNo = source.SupplierNo;
            target.SupplyProds = source.SupplyProds;
            target.TariffNo = source.TariffNo;
            target.TelCountryNo = source.TelCountryNo;
            target.TelNationalNo = source.TelNationalNo;
            target.TelNo = source.TelNo;
            target.UIAttachmentInfos = source.UIAttachmentInfos;
            return target;
        }

        /// <summary>
        /// 刷新合同状态
        /// </summary>
        List<ProdInfo> RefreshContractStatus(List<ProdInfo> list)
        {
            // All non-deleted contracts are loaded once, and each product is tested against them
            // in memory. A product is marked contracted when any valid contract's ProdNos contains
            // its ProdNo. The passed list is changed in place and returned.
            var contracts = Core.Container.IocApp.Get<IContractRepository>().CreateQuery(@"from ContractInfo where IsDeleted=0").List<ContractInfo>().ToList();
            foreach (var prodInfo in list)
            {
                prodInfo.IsContracted = contracts.Any(info => info.ProdNos.Contains(prodInfo.ProdNo) && info.IsValid);
            }

            return list;
        }

        /// <summary>
        /// 已签订合同供应商
        /// </summary>
        void GetContractSupplierHisData(ProdInfo currentInfo)
        {
            //已签订合同产品数据
            var prodNo = (currentInfo.ProdNo ?? string.Empty).Replace("'", "''");
            // The query selects rows from non-deleted contracts that include this product and
            // whose start and end dates include today's date at both ends; the dates are formatted
            // as yyyy-MM-dd for the SQL date function.
            var sb = new StringBuilder();
            sb.AppendLine("select a.BillNo,a.FK_SUPPLIER_NO SupplierNo,");
            sb.AppendLine("c.IsDiscount,c.DiscountRate,b.UnitPrice,ContractStartDate,ContractEndDate");
            sb.AppendLine("from BILL_CONTRACT a");
            sb.AppendLine(string.Format("inner join BILL_PROD_INFO b on a.BillNo=b.FK_BILL_NO and b.ProdNo='{0}'", prodNo));
            sb.AppendLine("inner join BILL_PROD_INFO_OF_CONTRACT c on b.ID=c.ID");
            sb.AppendLine(string.Format("where ContractStartDate<=date('{0}') and ContractEndDate>=date('{1}') and  a.IsDeleted=0", DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")));

            var data = GetData(sb.ToString());
            if (data != null)
            {
                // Fills ContractedSupplierInfos in place, so the caller must assign a new list
                // first; when GetData returns null, the list is left untouched.
                ContractedSupplierInfos.Clear();
                foreach (DataRow datarow in data.Rows)
                {
                    // The supplier is resolved from SupplierInfos, so a contract supplier that is
                    // not linked to this product gets a null SupplierInfo. An IsDiscount value of
                    // 1 maps to true, and the period text joins the start and end dates in
                    // yyyy-MM-dd form.
                    var info = ContractSupplierHis.New(datarow["BillNo"].ToString(), SupplierInfos.SingleOrDefault(info2 => info2.SupplierNo == datarow["SupplierNo"].ToString()),
                        datarow["IsDiscount"].ToString().SafelyConvertTo<int>() == 1, ConvertToNullable<decimal?>(datarow["DiscountRate"]),
                        ConvertToNullable<decimal?>(datarow["UnitPrice"]),
                        string.Format("{0} 至 {1}", datarow["ContractStartDate"].ToString().SafelyConvertTo<DateTime>().ToString("yyyy-MM-dd"),
                        datarow["ContractEndDate"].ToString().SafelyConvertTo<DateTime>().ToString("yyyy-MM-dd")));
                    ContractedSupplierInfos.Add(info);
                }
            }
        }

        /// <summary>
        /// Mirrors InitAvailableSupplier for contracted suppliers, using ContractSupplierHisDic as
        /// the per-product cache.
        /// </summary>
        void InitContractedSupplier(bool needRefresh = false)
        {
            var currentInfo = GetCurrentInfo();
            ContractedSupplierInfos = new List<ContractSupplierHis>();
            if (currentInfo == null)
            {
                ContractedSupplierInfos.Clear();
                return;
            }

            if (needRefresh)
            {
                // A refresh replaces the whole contract cache, discarding the entries of every
                // product.
                ContractSupplierHisDic = new Dictionary<string, IList<ContractSupplierHis>>();
                if (ContractSupplierHisDic.ContainsKey(currentInfo.ProdNo))
                {
                    ContractSupplierHisDic.Remove(currentInfo.ProdNo);
                }
                GetContractSupplierHisData(currentInfo);
                // The cache keeps the same list instance that GetContractSupplierHisData just
                // filled.
                ContractSupplierHisDic.Add(currentInfo.ProdNo, ContractedSupplierInfos);
            }
            else
            {
                if (ContractSupplierHisDic == null)
                {
                    ContractSupplierHisDic = new Dictionary<string, IList<ContractSupplierHis>>();
                }
                if (ContractSupplierHisDic.ContainsKey(currentInfo.ProdNo))
                {
                    // A cache hit uses a copy of the cached list, so a later Clear on
                    // ContractedSupplierInfos cannot empty the cache entry.
                    ContractedSupplierInfos = ContractSupplierHisDic[currentInfo.ProdNo].ToList();
                    return;
                }

                GetContractSupplierHisData(currentInfo);
                ContractSupplierHisDic.Add(currentInfo.ProdNo, ContractedSupplierInfos);
            }
        }

        /// <summary>
        /// 查看供应商资料
        /// </summary>
        /// <param name="info">供应商选中项</param>
        public void ReadSupplier(SupplierInfo info)
        {
            var readViewModel = Core.Container.IocApp.Get<IOnlyReadSupplierDetailViewModel>();
            // The dialog shows the entity fetched through the repository's Get with the selected
            // item, not the cached copy bound to the list.
            var supplierInfo = Core.Container.IocApp.Get<ISupplierRepository>().Get<SupplierInfo>(info);
            readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            readViewModel.InitRead(supplierInfo);
            Shell.Interface.ViewModels.ViewManager.ShowDialog(readViewModel);
        }

        /// <summary>
        /// 查看合同供应商资料
        /// </summary>
        /// <param name="info">供应商选中项</param>
        public void ReadContractedSupplier(ContractSupplierHis info)
        {
            // Rows whose supplier could not be resolved from SupplierInfos have no SupplierInfo,
            // and for them nothing is opened.
            if (info.SupplierInfo == null)
            {
                return;
            }
            var readViewModel = Core.Container.IocApp.Get<IOnlyReadSupplierDetailViewModel>();
            // The supplier is fetched again by SupplierNo; if no entity has that number, InitRead
            // receives null.
            var supplierInfo = Core.Container.IocApp.Get<ISupplierRepository>().Query<SupplierInfo>(x => x.SupplierNo == info.SupplierInfo.SupplierNo).SingleOrDefault();
            readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
            readViewModel.InitRead(supplierInfo);
            Shell.Interface.ViewModels.ViewManager.ShowDialog(readViewModel);
        }

        /// <summary>
        /// 下合同订单
        /// </summary>
        public void OrderFromContractSupplier(ContractSupplierHis info)
        {
            // Every ContractInfo is loaded from the query and filtered by BillNo in memory;
            // SingleOrDefault gives null when none matches and throws when two match.
            var contractInfo = Core.Container.IocApp.Get<IContractRepository>().Query<ContractInfo>().List().SingleOrDefault(item => item.BillNo == info.BillNo);
            var contractViewModel = Core.Container.IocApp.Get<IReadContractDetailViewModel>();
            contractViewModel.InitRead(contractInfo);
            // Uses _currentInfo from the last InitSupplier call, so this method depends on that
            // call having run with a product selected.
            contractViewModel.OrderSelectedItem(_currentInfo.ProdNo);
        }
        #endregion
    }
}
