/*
 * Helpers for the product list view model. A row filter applies search text, custom-property text
 * and inclusive price bounds, then a category-tree key taken from the left menu. Small predicates
 * and key/value selectors serve LINQ queries over custom properties, categories and imported rows;
 * the category ones compare against the shared _catLevel1.._catLevel3 fields, so those must be set
 * first. The save routines persist imported categories and products and their warehouse data. Each
 * of them saves item by item through _repository and flushes its Session once after the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;

namespace Quabevo.Module.Product.ViewModels
{
    internal partial class NormalProductListManagerViewModel
        : NormalStatusListManagerViewModel<ProdInfo>,
          INormalProductListManagerViewModel
    {
        /// <summary>
        /// Checks run in order and the first failing one returns false. A search value that is null
        /// or empty skips its check, so with every box empty only the category key decides.
        /// </summary>
        private bool FilterProdInfo(ProdInfo info)
        {
            // One product text matches a row when either the custom number or the name contains
            // it.
            if (GetUsingSearchValue(FilterProd).IsNotNullOrEmpty())
            {
                if (!info.ProdCustomNo.CompareContains(GetUsingSearchValue(FilterProd)) &&
                    !info.ProdName.CompareContains(GetUsingSearchValue(FilterProd)))
                {
                    return false;
                }
            }

            if (GetUsingSearchValue(FilterDescItem).IsNotNullOrEmpty()
                && !info.DescItem.CompareContains(GetUsingSearchValue(FilterDescItem)))
            {
                return false;
            }

            // Price bounds are inclusive. A bound whose text is not a number rejects the row.
            decimal priceBound;
            if (GetUsingSearchValue(FilterReferencePriceFrom).IsNotNullOrEmpty() &&
                !(decimal.TryParse(GetUsingSearchValue(FilterReferencePriceFrom), out priceBound) &&
                  info.ReferencePrice >= priceBound))
            {
                return false;
            }

            // priceBound is reused from the lower-bound check; TryParse overwrites it, so the
            // earlier value never leaks into this comparison.
            if (GetUsingSearchValue(FilterReferencePriceTo).IsNotNullOrEmpty() &&
                !(decimal.TryParse(GetUsingSearchValue(FilterReferencePriceTo), out priceBound) &&
                  info.ReferencePrice <= priceBound))
            {
                return false;
            }

            var filterCustomPropValue = GetUsingSearchValue(FilterCustomProp);
            if (filterCustomPropValue.IsNotNullOrEmpty())
            {
                // Index 0, 1 or 2 picks PropValue1, PropValue2 or PropValue3. Any other index
                // applies no property filter, even when text is entered.
                switch (SelectedPropIndex)
                {
                    case 0:
                    {
                        if (!info.PropValue1.CompareContains(filterCustomPropValue))
                        {
                            return false;
                        }
                        break;
                    }
                    case 1:
                    {
                        if (!info.PropValue2.CompareContains(filterCustomPropValue))
                        {
                            return false;
                        }
                        break;
                    }
                    case 2:
                    {
                        if (!info.PropValue3.CompareContains(filterCustomPropValue))
                        {
                            return false;
                        }
                        break;
                    }
                }
            }

            // The category key is tested only after every field filter has passed.
            if (LeftFilterKey == MenuAllManager)
            {
                return true;
            }

            if (LeftFilterKey == MenuOther)
            {
                return (info.CategoryInfo.CatCode == MenuOther);
            }

            // Codes form a tree by prefix. Key "120000" keeps codes starting "12", and key
            // "123400" keeps codes starting "1234". The "0000" test must come first, because
            // "120000" also ends in "00" and would otherwise keep only codes starting "1200".
            if (LeftFilterKey.EndsWith("0000"))
            {
                return info.CategoryInfo.CatCode.StartsWith(LeftFilterKey.Substring(0, 2));
            }
            else if (LeftFilterKey.EndsWith("00"))
            {
                return info.CategoryInfo.CatCode.StartsWith(LeftFilterKey.Substring(0, 4));
            }
            else
            {
                // A key ending in neither pattern is a leaf and needs an exact code match.
                return (info.CategoryInfo.CatCode == LeftFilterKey);
            }
        }

        private static bool HasPropName(ProdCustomPropInfo info)
        {
            return info.PropName.IsNotNullOrEmpty();
        }

        /// <summary>
        /// The property name serves as both the key and the shown value of the pair.
        /// </summary>
        private static Tuple<string, string> ToPropNamePair(
            ProdCustomPropInfo info)
        {
            return new Tuple<string, string>(info.PropName, info.PropName);
        }

        private static string GetPairKey(Tuple<string, string> x)
        {
            return x.Item1;
        }

        private static string GetPairValue(Tuple<string, string> x)
        {
            return x.Item2;
        }


        private static bool HasCustomPropName(ProdCustomPropInfo x)
        {
            return x.PropName.IsNotNullOrEmpty();
        }


        /// <summary>
        /// Exact, case-sensitive match against the chosen property name read through
        /// GetSearchValue, not GetUsingSearchValue.
        /// </summary>
        private bool IsSelectedCustomProp(ProdCustomPropInfo x)
        {
            return x.PropName == GetSearchValue(FilterCustomPropName);
        }

        /// <summary>
        /// A category in _catInfos is saved only when no entry in _catInfosExistent has the same
        /// CategoryFullName. The match is on the full path, so an equal name under another parent
        /// still counts as new.
        /// </summary>
        private void SaveNewCategories()
        {
            foreach (var item in _catInfos)
            {
                if (
                    !_catInfosExistent.Any(x => x.CategoryFullName == item.CategoryFullName))
                {
                    _repository.Save(item, false);
                }
            }

            _repository.Session.Flush();
        }

        private bool DiffersFromCatLevel1(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel1;
        }

        private bool DiffersFromCatLevel1Second(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel1;
        }

        private static bool IsTopLevel(ProdCategoryInfo x)
        {
            return x.Level == 1;
        }

        private static bool IsTopLevelSecond(ProdCategoryInfo x)
        {
            return x.Level == 1;
        }

        /// <summary>
        /// A conflict means the level-1 name is in use but its full path differs from the one
        /// GetCatFullName(1) builds for the current import row.
        /// </summary>
        private bool IsCatLevel1Conflict(ProdCategoryInfo x)
        {
            return x.CategoryName == _catLevel1
                   && x.CategoryFullName != GetCatFullName(1);
        }

        private bool IsCatLevel1ConflictSecond(ProdCategoryInfo x)
        {
            return x.CategoryName == _catLevel1
                   && x.CategoryFullName != GetCatFullName(1);
        }

        private bool DiffersFromCatLevel1Third(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel1;
        }

        private bool DiffersFromCatLevel2(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel2;
        }

        private bool DiffersFromCatLevel2Second(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel2;
        }

        /// <summary>
        /// Categories with no parent return false, so a top-level category never counts as a child.
        /// </summary>
        private bool IsChildOfCatLevel1(ProdCategoryInfo x)
        {
            return x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel1;
        }

        private bool IsChildOfCatLevel1Second(ProdCategoryInfo x)
        {
            return x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel1;
        }

        /// <summary>
        /// Same conflict test one level down, against the level-2 name and GetCatFullName(2).
        /// </summary>
        private bool IsCatLevel2Conflict(ProdCategoryInfo x)
        {
            return x.CategoryName == _catLevel2
                   && x.CategoryFullName != GetCatFullName(2);
        }

        private bool IsCatLevel2ConflictSecond(ProdCategoryInfo x)
        {
            return x.CategoryName == _catLevel2
                   && x.CategoryFullName != GetCatFullName(2);
        }


        private bool DiffersFromCatLevel2Third(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel2;
        }

        private bool DiffersFromCatLevel3(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel3;
        }

        private bool DiffersFromCatLevel3Second(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel3;
        }


        private bool IsChildOfCatLevel2(ProdCategoryInfo x)
        {
            return x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel2;
        }

        private bool IsChildOfCatLevel2Second(ProdCategoryInfo x)
        {
            return x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel2;
        }

        /// <summary>
        /// Same conflict test for level 3, against GetCatFullName(3).
        /// </summary>
        private bool IsCatLevel3Conflict(ProdCategoryInfo x)
        {
            return x.CategoryName == _catLevel3
                   && x.CategoryFullName != GetCatFullName(3);
        }

        private bool IsCatLevel3ConflictSecond(ProdCategoryInfo x)
        {
            return x.CategoryName == _catLevel3
                   && x.CategoryFullName != GetCatFullName(3);
        }

        private bool DiffersFromCatLevel3Third(ProdCategoryInfo x)
        {
            return x.CategoryName != _catLevel3;
        }

        private static string GetCatCode(ProdCategoryInfo x)
        {
            return x.CatCode;
        }

        private static bool IsTopLevelThird(ProdCategoryInfo a)
        {
            return a.Level == 1;
        }

        /// <summary>
        /// Holds one row of contract supplier history: bill, supplier, discount flag, optional
        /// discount rate and unit price, and validity text.
        /// </summary>
        public class ContractSupplierHis
        {
            public string BillNo { get; set; }

            public SupplierInfo SupplierInfo { get; set; }

            public bool IsDiscount { get; set; }

            public decimal? DiscountRate { get; set; }

            public decimal? UnitPrice { get; set; }

            public string ContractValidity { get; set; }

            /// <summary>
            /// Factory that sets all six properties in one call.
            /// </summary>
            public static ContractSupplierHis New(string billNo, SupplierInfo supplierInfo,
                                                  bool isDiscount, decimal? discountRate, decimal? unitPrice, string contractValidity)
            {
                return new ContractSupplierHis
                           {
                               BillNo = billNo,
                               IsDiscount = isDiscount,
                               DiscountRate = discountRate,
                               UnitPrice = unitPrice,
                               SupplierInfo = supplierInfo,
                               ContractValidity = contractValidity,
                           };
            }
        }

        /// <summary>
        /// Pairs a supplier number with an optional unit price.
        /// </summary>
        public class SupplierHis
        {
            public string SupplierNo { get; set; }

            public decimal? UnitPrice { get; set; }
        }

        private bool RunImportAction(string importFilePath)
        {
            return ImportAction(importFilePath);
        }

        /// <summary>
        /// When the import was started from a category detail screen, that screen's loading flag is
        /// cleared and it is closed on the UI thread before Import runs with the screen. Any other
        /// screen leads to Import with null.
        /// </summary>
        private void CompleteImport(string importType, ScreenViewModel fromScreen)
        {
            if (fromScreen is IProdCategoryDetailViewModel)
            {
                var catDetail = fromScreen as IProdCategoryDetailViewModel;
                UIThread.Invoke(
                    () =>
                    {
                        catDetail.IsLoading = false;
                        catDetail.TryClose();
                    });
                Import(importType, fromScreen);
            }
            else
            {
                Import(importType, null);
            }
        }

        /// <summary>
        /// Turns on the loading flag that CompleteImport turns off.
        /// </summary>
        private static void ShowCategoryLoading(IProdCategoryDetailViewModel catDetail)
        {
            catDetail.IsLoading = true;
        }

        private bool IsOtherCategory(string categoryName, ProdCategoryInfo x)
        {
            return x.CategoryName != categoryName;
        }

        private bool IsOtherCategoryName(string categoryName, string x)
        {
            return x != categoryName;
        }

        private bool IsOtherCategorySecond(string categoryName, ProdCategoryInfo x)
        {
            return x.CategoryName != categoryName;
        }

        private bool IsOtherCategoryNameSecond(string categoryName, string x)
        {
            return x != categoryName;
        }

        private bool IsSameProdNo(string prodNo, string x)
        {
            return x == prodNo;
        }

        private bool HasSameProdCustomNo(string prodNo, ProdInfo x)
        {
            return x.ProdCustomNo == prodNo;
        }

        /// <summary>
        /// A row with a null or empty DescItem matches, so "no description" covers both values
        /// here.
        /// </summary>
        private bool IsSameProdWithoutDesc(string prodName, string unit, ProdInfo x)
        {
            return x.ProdName == prodName
                   && x.Unit == unit
                   && string.IsNullOrEmpty(x.DescItem);
        }

        /// <summary>
        /// DescItem must be equal as given, so null and "" do not match each other here, unlike
        /// IsSameProdWithoutDesc.
        /// </summary>
        private bool IsSameProdWithDesc(string prodName, string unit, string descItem, ProdInfo x)
        {
            return x.ProdName == prodName
                   && x.DescItem == descItem
                   && x.Unit == unit;
        }

        private bool IsSameProdBaseInfo(string prodBaseInfo, string x)
        {
            return x == prodBaseInfo;
        }

        /// <summary>
        /// Both sides are joined as "number,name,desc,unit". string.Format writes null as empty, so
        /// a null DescItem on one side equals "" on the other: ("A1","Bolt",null,"pcs") and
        /// ("A1","Bolt","","pcs") both give "A1,Bolt,,pcs".
        /// </summary>
        private bool HasSameProdBaseInfo(string prodNo, string prodName, string descItem, string unit, ProdInfo x)
        {
            var x1 = string.Format("{0},{1},{2},{3}",
                x.ProdCustomNo, x.ProdName, x.DescItem, x.Unit);
            var x2 = string.Format("{0},{1},{2},{3}",
                prodNo, prodName, descItem, unit);
            return x1 == x2;
        }

        /// <summary>
        /// Each row that failed import is checked against the deleted products in infos. When
        /// CompareProd finds one, the row takes over that product's number, Id and supplier list
        /// and is saved again.
        /// </summary>
        private void SaveRestoredProds(IList<ProdInfo> infos, List<ProdInfo> prodInfosHasError,
            ref IList<WarehouseInfo> notifyWarehouseInfos, IList<WarehouseInfo> warehouseInfos)
        {
            foreach (var item in prodInfosHasError)
            {
                // SingleOrDefault throws if more than one deleted product matches the same row.
                var info = infos.SingleOrDefault(
                    p => p.Status == RecordStatus.Deleted && CompareProd(p, item));
                if (info != null)
                {
                    item.ProdNo = info.ProdNo;
                    item.Id = info.Id;
                    // This value is replaced a few lines down by the category's IsDemo.
                    item.IsDemo = info.IsDemo;
                    item.SupplierNos = info.SupplierNos;
                    string categoryName;
                    // The category name comes from the first key in _prodCategoryNames that
                    // CompareProd pairs with the row, and GetCategory then resolves that name.
                    _prodCategoryNames.TryGetValue(
                        _prodCategoryNames.Keys.ToList().FirstOrDefault(
                    p => CompareProd(p, item)), out categoryName);
                    item.CategoryInfo = GetCategory(categoryName, false);
                    item.CatCode = item.CategoryInfo.CatCode;
                    item.IsDemo = item.CategoryInfo.IsDemo;
                    _repository.Save(item, false);
                }

                // Warehouse data is saved for every failed row, whether or not a deleted product
                // matched, and notifyWarehouseInfos is passed on by reference.
                SaveWarehouse(item, warehouseInfos, ref notifyWarehouseInfos);
            }
            _repository.Session.Flush();
        }

        /// <summary>
        /// guid is advanced before use and passed by reference, so the caller ends up with the last
        /// number handed out. Starting at 41, the first product becomes "WP000042". D6 only sets a
        /// minimum width, so values above 999999 give longer numbers.
        /// </summary>
        private void SaveNewProds(List<ProdInfo> prodInfos, ref long guid,
            ref IList<WarehouseInfo> notifyWarehouseInfos, IList<WarehouseInfo> warehouseInfos)
        {
            foreach (var item in prodInfos)
            {
                guid++;

                item.ProdNo = "WP" + guid.ToString("D6");

                string categoryName;
                // Same category lookup as in SaveRestoredProds: the first matching key in
                // _prodCategoryNames gives the name that GetCategory resolves.
                _prodCategoryNames.TryGetValue(
                    _prodCategoryNames.Keys.ToList().FirstOrDefault(
                        p => CompareProd(p, item)), out categoryName);
                item.CategoryInfo = GetCategory(categoryName, false);
                item.CatCode = item.CategoryInfo.CatCode;
                // The demo flag follows the category, not the imported row.
                item.IsDemo = item.CategoryInfo.IsDemo;

                _repository.Save(item, false);
                SaveWarehouse(item, warehouseInfos, ref notifyWarehouseInfos);
            }

            _repository.Session.Flush();
        }

        /// <summary>
        /// Only the tuple's Second element is compared; First and Third are ignored.
        /// </summary>
        private static bool IsSameInfoString(string infoString, CommonTuple<int, string, string> x)
        {
            return x.Second == infoString;
        }

        /// <summary>
        /// The code is generated against ProdCategoryInfo.AllCategoryInfo, passed as the second
        /// argument of GenerateCatCode.
        /// </summary>
        private static string GenerateCategoryCode(IProductRepository r, ProdCategoryInfo category)
        {
            return r.GenerateCatCode(category, ProdCategoryInfo.AllCategoryInfo);
        }

        /// <summary>
        /// The child view is closed first in every case. A null result or one that is not a
        /// supplier list ends the method with nothing saved.
        /// </summary>
        private void AssociateSuppliers(ProdInfo currentInfo, object x)
        {
            CloseChildView();
            if (x == null)
            {
                return;
            }
            var supplierInfos = x as IList<SupplierInfo>;
            if (supplierInfos == null) return;

            foreach (var supplierInfo in supplierInfos)
            {
                // Supplier numbers are appended as given, with no check here for ones already
                // present.
                currentInfo.SupplierNos.Add(supplierInfo.SupplierNo);
            }

            // Supplier data is reloaded only after the save, and the success message is shown
            // last.
            _repository.Save(currentInfo, true);
            InitSupplier(true);

            ContainerViewModel.MessagePopUpPanel.Show("恭喜您，关联操作成功！");
        }
    }
}
