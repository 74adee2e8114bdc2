/*
 * Checks one spreadsheet row of a three-level category import (an NPOI IRow) and, as rows pass,
 * gathers the categories the import will use or create. CheckImportCateInfo loads the row's three
 * level names into the shared fields _catLevel1/2/3. It tests each level against system categories
 * (_catInfosExistent) and against categories gathered from earlier rows (_catInfos), marks bad
 * cells red and collects messages in the shared _errorString. ConvertExeclRowToCat and
 * GetCatFullName read those same fields, so they only give correct results right after
 * CheckImportCateInfo has loaded the current row. Because _catInfos grows row by row, a later row
 * can reuse parents that an earlier row added.
 */
using System;
using System.Linq;
using System.Text;
using Quabevo.Core.Common.Enums;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Services;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Converts;
using Quabevo.Core.WPF.Common.Helps;
using Quabevo.Domain.Infrastructure.Models;
using Quabevo.Domain.Modules.Contracts;
using Quabevo.Domain.Modules.Products;
using Quabevo.Module.Interface.Product.Services;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Supplier.Services;
using Quabevo.Module.Product.Services;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace Quabevo.Module.Product.ViewModels
{
    internal partial class NormalProductListManagerViewModel : NormalStatusListManagerViewModel<ProdInfo>,
                                                   INormalProductListManagerViewModel
    {
        #region CheckImport

        /// <summary>
        /// Returns null for a valid row, or the joined error text otherwise. Each level is checked
        /// on its own, so one row can report several errors, for example both a length error and a
        /// duplicate error on level 2.
        /// </summary>
        private string CheckImportCateInfo(IRow currentRow)
        {
            try
            {
                // Resets the row's font colour first, so red marks from an earlier check of the
                // same row do not linger.
                SetRowForeDefault(currentRow);

                // _errorString is a reused field and is cleared per row rather than reallocated.
                if (_errorString != null)
                {
                    _errorString.Clear();
                }
                else
                {
                    _errorString = new StringBuilder();
                }

                // colIndexs must hold all three keys. A missing key throws, and the catch below
                // turns that into the damaged-cell message.
                _catLevel1 = GetCellvalue(currentRow.GetCell(colIndexs["CatLevel1"]));
                _catLevel2 = GetCellvalue(currentRow.GetCell(colIndexs["CatLevel2"]));
                _catLevel3 = GetCellvalue(currentRow.GetCell(colIndexs["CatLevel3"]));

                // isOk only decides whether this level is added to _catInfos. It is reset to true
                // before levels 2 and 3, so a failure on level 1 does not stop levels 2 and 3 from
                // being checked and added.
                bool isOk = true;
                if (_catLevel1.IsNotNullOrEmpty())
                {
                    // The fixed level-1 name tested here may not have children. Any level-2 or
                    // level-3 value marks the level-1 cell red.
                    if (_catLevel1 == "其他")
                    {
                        if (_catLevel2.IsNotNullOrEmpty() || _catLevel3.IsNotNullOrEmpty())
                        {
                            isOk = false;
                            _errorString.Append("“其他”不能有下级类目；");
                            SetCellFore(currentRow.GetCell(colIndexs["CatLevel1"]), HSSFColor.Red.Index);
                        }
                    }

                    //表中的数据，是需要找新建的一级类目（系统中找不到名称相同的）
                    if (_catInfosExistent.All(x => x.CategoryName != _catLevel1)
                        && _catInfos.All(x => x.CategoryName != _catLevel1))
                    {
                        // The cap applies only to a name found in neither list. With 60 system
                        // plus 39 gathered level-1 categories the total is 99, so this new one
                        // would be the 100th and is rejected.
                        if (_catInfosExistent.Count(x => x.Level == 1) + _catInfos.Count(x => x.Level == 1) >= 99)
                        {
                            _errorString.Append("一级类目已超数量上限；");
                            SetCellFore(currentRow.GetCell(colIndexs["CatLevel1"]), HSSFColor.Red.Index);
                            isOk = false;
                        }
                    }

                    // Length is the .NET string length in UTF-16 characters, so 20 Chinese
                    // characters still pass.
                    if (_catLevel1.Length > 20)
                    {
                        _errorString.Append("“一级类目”最长为20字符；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel1"]), HSSFColor.Red.Index);
                        isOk = false;
                    }
                    //表中的数据，类目名称与系统中的类目重复（名称冲突）
                    if (_catInfosExistent.Any(x => x.CategoryName == _catLevel1 && x.CategoryFullName != GetCatFullName(1)))
                    {
                        // GetCatFullName(1) is just the name itself, so this fires when a
                        // same-named category sits lower in the tree. For example, an existing
                        // "Food > Shoes" conflicts with a row whose level 1 is "Shoes".
                        _errorString.Append("该行的一级类目与系统中的类目重复；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel1"]), HSSFColor.Red.Index);
                        isOk = false;
                    }

                    //表中的数据，类目名称与表中其他类目冲突
                    if (_catInfos.Any(x => x.CategoryName == _catLevel1 && x.CategoryFullName != GetCatFullName(1)))
                    {
                        _errorString.Append("该行的一级类目与导入表中的类目重复；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel1"]), HSSFColor.Red.Index);
                        isOk = false;
                    }


                    // A level is added only when every check passed, and only once per name, so
                    // later rows find the same object. ConvertExeclRowToCat may return an existing
                    // system category, which is then also added to _catInfos.
                    if (isOk)
                    {
                        if (_catInfos.All(x => x.CategoryName != _catLevel1))
                        {
                            ProdCategoryInfo catInfo = ConvertExeclRowToCat(1, currentRow);
                            if (catInfo != null)
                            {
                                _catInfos.Add(catInfo);
                            }
                        }
                    }
                }
                else
                {
                    // An empty level 1 is an error, but the level-2 and level-3 blocks below still
                    // run.
                    _errorString.Append("“一级类目”为必填项；");
                    SetCellFore(currentRow.GetCell(colIndexs["CatLevel1"]), HSSFColor.Red.Index);
                }

                if (_catLevel2.IsNotNullOrEmpty())
                {
                    isOk = true;
                    //表中的数据，是需要找新建的二级类目（系统中找不到名称相同的）
                    if (_catInfosExistent.All(x => x.CategoryName != _catLevel2)
                        && _catInfos.All(x => x.CategoryName != _catLevel2))
                    {
                        // Parents are matched by name only. This counts entries in both lists
                        // whose parent is named _catLevel1, and rejects the new child once 99 are
                        // already there.
                        if (_catInfosExistent.Count(x => x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel1)
                           + _catInfos.Count(x => x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel1) >= 99)
                        {
                            _errorString.Append("二级类目已超数量上限；");
                            SetCellFore(currentRow.GetCell(colIndexs["CatLevel2"]), HSSFColor.Red.Index);
                            isOk = false;
                        }
                    }

                    if (_catLevel2.Length > 20)
                    {
                        _errorString.Append("“二级类目”最长为20字符；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel2"]), HSSFColor.Red.Index);
                        isOk = false;
                    }
                    //表中的数据，类目名称与系统中的类目重复（名称冲突）
                    if (_catInfosExistent.Any(x => x.CategoryName == _catLevel2 && x.CategoryFullName != GetCatFullName(2)))
                    {
                        // Example: a row "Food, Fruit" conflicts with an existing "Drinks >
                        // Fruit", because the full names "Food > Fruit" and "Drinks > Fruit"
                        // differ.
                        _errorString.Append("该行的二级类目与系统中的类目重复；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel2"]), HSSFColor.Red.Index);
                        isOk = false;
                    }

                    //表中的数据，类目名称与表中其他类目冲突
                    if (_catInfos.Any(x => x.CategoryName == _catLevel2 && x.CategoryFullName != GetCatFullName(2)))
                    {
                        _errorString.Append("该行的二级类目与导入表中的类目重复；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel2"]), HSSFColor.Red.Index);
                        isOk = false;
                    }

                    if (isOk)
                    {
                        if (_catInfos.All(x => x.CategoryName != _catLevel2))
                        {
                            ProdCategoryInfo catInfo = ConvertExeclRowToCat(2, currentRow);
                            if (catInfo != null)
                            {
                                _catInfos.Add(catInfo);
                            }
                        }
                    }
                }
                else if (_catLevel3.IsNotNullOrEmpty())
                {
                    // A level-3 value needs a level-2 value. The error is recorded, and the
                    // level-3 block below still runs.
                    _errorString.Append("已填写“三级类目”，“二级类目”为必填项；");
                    SetCellFore(currentRow.GetCell(colIndexs["CatLevel2"]), HSSFColor.Red.Index);
                }

                if (_catLevel3.IsNotNullOrEmpty())
                {
                    isOk = true;
                    //表中的数据，是需要找新建的三级类目（系统中找不到名称相同的）
                    if (_catInfosExistent.All(x => x.CategoryName != _catLevel3)
                        && _catInfos.All(x => x.CategoryName != _catLevel3))
                    {
                        // The level-3 cap is counted under the parent named _catLevel2, using the
                        // same name-only matching as level 2.
                        if (_catInfosExistent.Count(x => x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel2)
                           + _catInfos.Count(x => x.ParentCategoryInfo != null && x.ParentCategoryInfo.CategoryName == _catLevel2) >= 99)
                        {
                            _errorString.Append("三级类目已超数量上限；");
                            SetCellFore(currentRow.GetCell(colIndexs["CatLevel3"]), HSSFColor.Red.Index);
                            isOk = false;
                        }
                    }

                    if (_catLevel3.Length > 20)
                    {
                        _errorString.Append("“三级类目”最长为20字符；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel3"]), HSSFColor.Red.Index);
                        isOk = false;
                    }
                    //表中的数据，类目名称与系统中的类目重复（名称冲突）
                    if (_catInfosExistent.Any(x => x.CategoryName == _catLevel3 && x.CategoryFullName != GetCatFullName(3)))
                    {
                        _errorString.Append("该行的三级类目与系统中的类目重复；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel3"]), HSSFColor.Red.Index);
                        isOk = false;
                    }

                    //表中的数据，类目名称与表中其他类目冲突
                    if (_catInfos.Any(x => x.CategoryName == _catLevel3 && x.CategoryFullName != GetCatFullName(3)))
                    {
                        _errorString.Append("该行的三级类目与导入表中的类目重复；");
                        SetCellFore(currentRow.GetCell(colIndexs["CatLevel3"]), HSSFColor.Red.Index);
                        isOk = false;
                    }

                    if (isOk)
                    {
                        if (_catInfos.All(x => x.CategoryName != _catLevel3))
                        {
                            ProdCategoryInfo catInfo = ConvertExeclRowToCat(3, currentRow);
                            if (catInfo != null)
                            {
                                _catInfos.Add(catInfo);
                            }
                        }
                    }

                }

                // An empty builder means no check failed.
                return _errorString.Length == 0 ? null : _errorString.ToString();
            }
            catch (Exception)
            {
                // Any exception, from a bad cell, a missing column key, or SingleOrDefault finding
                // two same-named entries in one list, becomes this fixed message, and the row
                // counts as failed.
                return "该行单元格受损，建议您重新下载物品类目信息导入模板；";
            }
        }

        /// <summary>
        /// Resolves the chain from the top down. Each level name is looked up first among system
        /// categories, then in _catInfos, and a new in-memory ProdCategoryInfo is created only when
        /// the name is found in neither. Returns the object for the requested level, or null when
        /// that level's name is empty. New objects made for the other levels are not stored here;
        /// the caller adds only the one returned.
        /// </summary>
        private ProdCategoryInfo ConvertExeclRowToCat(int level, IRow currentRow)
        {
            ProdCategoryInfo catInfo1 = null, catInfo2 = null, catInfo3 = null;

            if (_catLevel1.IsNotNullOrEmpty())
            {
                catInfo1 = _catInfosExistent.SingleOrDefault(p => p.CategoryName == _catLevel1)
                           ?? _catInfos.SingleOrDefault(p => p.CategoryName == _catLevel1);
                if (catInfo1 == null)
                {
                    //表中的数据，是需要新建的一级类目（系统中找不到名称相同的）
                    catInfo1 = ProdCategoryInfo.New();
                    //表中的一级类目，需要新建，只能直接新建在第一级节点下
                    catInfo1.Level = 1;
                    // A new level-1 code is generated against ProdCategoryInfo.AllCategoryInfo as
                    // its parent. New level-2 and level-3 codes use the resolved parent instead.
                    catInfo1.CatCode = GenerateCatCode(catInfo1, ProdCategoryInfo.AllCategoryInfo);
                    catInfo1.CategoryName = _catLevel1;
                }

                if (level == 1)
                {
                    return catInfo1;
                }
            }

            if (_catLevel2.IsNotNullOrEmpty())
            {
                catInfo2 = _catInfosExistent.SingleOrDefault(p => p.CategoryName == _catLevel2)
                           ?? _catInfos.SingleOrDefault(p => p.CategoryName == _catLevel2);
                // A new level 2 needs a resolved level 1. With level 1 empty, catInfo2 stays null,
                // and a request for level 2 returns null.
                if (catInfo2 == null && catInfo1 != null)
                {
                    //表中的数据，是需要新建的二级类目（系统中找不到名称相同的）
                    catInfo2 = ProdCategoryInfo.New();
                    //表中的二级类目，统一新建在表中的一级类目下；
                    catInfo2.ParentCatCode = catInfo1.CatCode;
                    catInfo2.ParentCategoryInfo = catInfo1;
                    // Demo status is inherited from the parent.
                    catInfo2.IsDemo = catInfo1.IsDemo;
                    catInfo2.Level = 2;
                    // GenerateCatCode is called after ParentCatCode, ParentCategoryInfo and Level
                    // are already set on the child.
                    catInfo2.CatCode = GenerateCatCode(catInfo2, catInfo1);

                    catInfo2.CategoryName = _catLevel2;
                }

                if (level == 2)
                {
                    return catInfo2;
                }
            }

            if (_catLevel3.IsNotNullOrEmpty())
            {
                catInfo3 = _catInfosExistent.SingleOrDefault(p => p.CategoryName == _catLevel3)
                           ?? _catInfos.SingleOrDefault(p => p.CategoryName == _catLevel3);
                // If level 2 could not be resolved, catInfo3 stays null and level 3 returns null.
                if (catInfo3 == null && catInfo2 != null)
                {
                    //表中的数据，是需要新建的三级类目（系统中找不到名称相同的）
                    catInfo3 = ProdCategoryInfo.New();
                    //表中的三级类目，统一新建在表中的二级类目下；
                    catInfo3.ParentCatCode = catInfo2.CatCode;
                    catInfo3.ParentCategoryInfo = catInfo2;
                    catInfo3.IsDemo = catInfo2.IsDemo;
                    catInfo3.Level = 3;
                    catInfo3.CatCode = GenerateCatCode(catInfo3, catInfo2);

                    catInfo3.CategoryName = _catLevel3;
                }

                if (level == 3)
                {
                    return catInfo3;
                }
            }

            // Reached when the requested level is outside 1–3, or its name is empty.
            return null;
        }

        /// <summary>
        /// Builds the path in the "A &gt; B &gt; C" form that the duplicate checks compare with
        /// CategoryFullName. For example, level 2 with "Food" and "Fruit" gives "Food &gt; Fruit",
        /// and any other level returns null.
        /// </summary>
        private string GetCatFullName(int level)
        {
            switch (level)
            {
                case 1:
                    return _catLevel1;
                case 2:
                    return string.Format("{0} > {1}", _catLevel1, _catLevel2);
                case 3:
                    return string.Format("{0} > {1} > {2}", _catLevel1, _catLevel2, _catLevel3);
                default:
                    return null;
            }
        }

        #endregion

    }
}
