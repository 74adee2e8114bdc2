/*
 * Drives a category picker for one product: the user picks either a category from a three-level
 * tree or one of up to four recommended categories. `InitCoreCategorySelectionsView` stores the
 * product name and the confirm callback, builds the recommendations from candidate codes and sets
 * the tree selection from the current code. Both paths turn a numeric code into tree nodes through
 * `GetLevelsInfo`, which reads the code's decimal digits. The selection setters keep
 * `IsCoreCategoryInLevelsSelected` current, and `CanConfirmCoreCategorySelectionsView` reads it or
 * the recommendation flags, depending on which mode is active. Confirm and Cancel both report back
 * only through the stored callback.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.View.Interface.Infrastructure.ControlViewModels;
using Quabevo.Data.Service;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class CoreCategorySelectionControlViewModel :
        ReadOnlyListManagerViewModel<CoreCategoryCn>,
        ICoreCategorySelectionControlViewModel
    {
        #region fields, properties, statics, actions, events.

        /// <summary>
        /// 类目推荐信息数量。
        /// </summary>
        private const int recommendInfosLimitCount = 4;

        /// <summary>
        /// 获取或设置类目列表。
        /// </summary>
        public IList<CoreCategoryCn> CoreCategoryCnList
        {
            get { return _coreCategoryCnList; }
            set
            {
                _coreCategoryCnList = value;
                NotifyOfPropertyChange(() => CoreCategoryCnList);
            }
        }
        private IList<CoreCategoryCn> _coreCategoryCnList;

        /// <summary>
        /// 获取或设置第一级类目信息。
        /// </summary>
        public CoreCategoryCn SelectedFirstCoreCategory
        {
            get { return _selectedFirstCoreCategory; }
            set
            {
                _selectedFirstCoreCategory = value;
                NotifyOfPropertyChange(() => SelectedFirstCoreCategory);

                // Picking a new first level clears the "leaf chosen" flag, because a first-level
                // node alone is never a valid final choice; setting it to null leaves the flag as
                // it was.
                if (_selectedFirstCoreCategory != null)
                    IsCoreCategoryInLevelsSelected = false;
            }
        }
        private CoreCategoryCn _selectedFirstCoreCategory;

        /// <summary>
        /// 获取或设置第二级类目信息。
        /// </summary>
        public CoreCategoryCn SelectedSecondCoreCategory
        {
            get { return _selectedSecondCoreCategory; }
            set
            {
                _selectedSecondCoreCategory = value;
                NotifyOfPropertyChange(() => SelectedSecondCoreCategory);

                // A second-level node counts as a final choice only when it has a non-null, empty
                // child list. A node with children, or with a null child list, needs a third
                // level, so the flag is cleared.
                if (_selectedSecondCoreCategory != null
                    && _selectedSecondCoreCategory.Children != null
                    && _selectedSecondCoreCategory.Children.Count() == 0)
                    IsCoreCategoryInLevelsSelected = true;
                else
                    IsCoreCategoryInLevelsSelected = false;
            }
        }
        private CoreCategoryCn _selectedSecondCoreCategory;

        /// <summary>
        /// 获取或设置第三级类目信息。
        /// </summary>
        public CoreCategoryCn SelectedThirdCoreCategory
        {
            get { return _selectedThirdCoreCategory; }
            set
            {
                _selectedThirdCoreCategory = value;
                NotifyOfPropertyChange(() => SelectedThirdCoreCategory);

                // Only a non-null third level sets the flag; clearing the third level leaves
                // whatever the second-level setter decided.
                if (_selectedThirdCoreCategory != null)
                    IsCoreCategoryInLevelsSelected = true;
            }
        }
        private CoreCategoryCn _selectedThirdCoreCategory;

        /// <summary>
        /// 获取或设置类目信息名称。
        /// </summary>
        public string SelectedCoreCategoryText
        {
            get { return _selectedCoreCategoryText; }
            set
            {
                _selectedCoreCategoryText = value;
                NotifyOfPropertyChange(() => SelectedCoreCategoryText);
            }
        }
        private string _selectedCoreCategoryText;

        /// <summary>
        /// 获取或设置类目是否被选择的状态。
        /// </summary>
        public bool IsCoreCategoryInLevelsSelected
        {
            get { return _isCoreCategoryInLevelsSelected; }
            set
            {
                _isCoreCategoryInLevelsSelected = value;
                NotifyOfPropertyChange(() => IsCoreCategoryInLevelsSelected);
                // Raised here as well, because the confirm button's enabled state is computed from
                // this flag.
                NotifyOfPropertyChange(() => CanConfirmCoreCategorySelectionsView);
            }
        }
        private bool _isCoreCategoryInLevelsSelected;

        /// <summary>
        /// 获取和是否可以进行确认选择适用分类信息。
        /// </summary>
        public bool CanConfirmCoreCategorySelectionsView
        {
            get
            {
                // In tree mode, confirming needs a leaf selection. Otherwise at least one
                // recommendation must be checked, and with no recommendation dictionary at all
                // confirmation is disabled.
                if (_isChooseLevelListCategory)
                    return _isCoreCategoryInLevelsSelected;

                if (_sameAsSystemDataInfos != null)
                    return _sameAsSystemDataInfos.Any(x => x.Value.Second);
                return false;
            }
        }

        /// <summary>
        /// 我使用过的分类信息、获取或设置我使用过的分类文本和对应城乡列表。
        /// </summary>
        public ICollectionView UsedCategoryCodeAndTextCollectionView
        {
            get { return _usedCategoryCodeAndTextCollectionView; }
            set
            {
                _usedCategoryCodeAndTextCollectionView = value;
                NotifyOfPropertyChange(() => UsedCategoryCodeAndTextCollectionView);
            }
        }
        private ICollectionView _usedCategoryCodeAndTextCollectionView;

        /// <summary>
        /// 与系统的类目值一致，获取或设置按照类目城乡对应称列表。
        /// </summary>
        public ICollectionView SameAsSystemDataCodeAndTextCollectionView
        {
            get { return _sameAsSystemDataCodeAndTextCollectionView; }
            set
            {
                _sameAsSystemDataCodeAndTextCollectionView = value;
                NotifyOfPropertyChange(() => SameAsSystemDataCodeAndTextCollectionView);
            }
        }
        private ICollectionView _sameAsSystemDataCodeAndTextCollectionView;

        /// <summary>
        /// 是否选择层级列表、分类。
        /// </summary>
        public bool IsChooseLevelListCategory
        {
            get { return _isChooseLevelListCategory; }
            set
            {
                _isChooseLevelListCategory = value;
                NotifyOfPropertyChange(() => IsChooseLevelListCategory);
                // Switching mode changes which rule `CanConfirmCoreCategorySelectionsView`
                // applies, so the view must re-query it.
                NotifyOfPropertyChange(() => CanConfirmCoreCategorySelectionsView);
            }
        }
        private bool _isChooseLevelListCategory;

        /// <summary>
        /// 当前是否含有与系统一致的城乡分类数据。
        /// </summary>
        public bool IsHaveSameAsSysCategory { get; set; }

        /// <summary>
        /// 核心类目业务对象服务。
        /// </summary>
        private readonly ICoreCategoryCnService _coreCategoryCnService;

        /// <summary>
        /// 确认类目选择信息回调。
        /// </summary>
        private Action<string, long, int> _confirmCoreCategorySelections;

        /// <summary>
        /// 当选择类目之后，用户在匹配“与系统数据一致部分中”由用户获得的当前选择的类目值。
        /// </summary>
        private KeyValuePair<long, string>? _selectedCategoryFromCommonCategory;

        /// <summary>
        /// 产品名称。
        /// </summary>
        private string _prodName;

        /// <summary>
        /// 与系统的城乡信息一致信息(最多显示四条)。
        /// </summary>
        /// <remarks>
        /// 键--类目的编码， 值.First--城乡的显示文本， 值.Second--是否被选择。
        /// </remarks>
        private Dictionary<long, CommonTuple<string, bool>> _sameAsSystemDataInfos;

        public override string DisplayName
        {
            // Title comes from the localized resource key "AllCategory".
            get { return GetLanguageValue("AllCategory"); }
        }
        #endregion

        #region ctor and init.

        public CoreCategorySelectionControlViewModel(ICoreCategoryCnService coreCategoryCnService)
        {
            _coreCategoryCnService = coreCategoryCnService;

            // Fills the category tree from the service once, when the view model is built.
            if (CoreCategoryCnList == null)
                CoreCategoryCnList = _coreCategoryCnService.CoreCategoryCnList.ToList();
        }

        protected override void OnViewLoaded(object view)
        {
            // Runs on each view load and clears the tree selection and the selected text, so a
            // tree selection made by an earlier `InitCoreCategorySelectionsView` call does not
            // survive loading.
            base.OnViewLoaded(view);
            LoadNewCoreCategory();
        }

        /// <summary>
        /// 初始化用户进行商品分类合并时需要的各种初始数据。
        /// </summary>
        /// <param name="prodName">产品名称。</param>
        /// <param name="catCode">当前分类的编码。</param>
        /// <param name="sameCatCodes">与系统相同的分类编码。</param>
        /// <param name="confirmCoreCategorySelections">确认选择类目之后执行的回调。</param>
        public void InitCoreCategorySelectionsView(string prodName, long catCode, IList<long> sameCatCodes
            , Action<string, long, int> confirmCoreCategorySelections)
        {
            // Must be called before Confirm or Cancel do anything, because the callback stored
            // here is their only output.
            _prodName = prodName;
            _confirmCoreCategorySelections = confirmCoreCategorySelections;

            // 加载数据信息。
            LoadInfos(catCode, sameCatCodes);

            // Tree mode is chosen only when there is no used-category view and no recommendation
            // was found. In that case `IsHaveSameAsSysCategory` is also set to true; the else
            // branch leaves it unchanged.
            if (_usedCategoryCodeAndTextCollectionView == null
                && (_sameAsSystemDataInfos == null || _sameAsSystemDataInfos.Count == 0))
            {
                IsChooseLevelListCategory = true;
                IsHaveSameAsSysCategory = true;
            }
            else
            {
                IsChooseLevelListCategory = false;
            }
            // Raised by hand because `IsHaveSameAsSysCategory` is an auto-property with no
            // notification of its own.
            NotifyOfPropertyChange(() => IsHaveSameAsSysCategory);
        }

        /// <summary>
        /// 加载核心类目分类。
        /// </summary>
        private void LoadNewCoreCategory()
        {
            // Clears from first to third. Each setter runs its flag logic, and the flag is then
            // forced false explicitly.
            SelectedFirstCoreCategory
                = SelectedSecondCoreCategory
                = SelectedThirdCoreCategory = null;
            IsCoreCategoryInLevelsSelected = false;

            SelectedCoreCategoryText = null;

        }

        /// <summary>
        /// 类目被选中。
        /// </summary>
        public void CategoryChecked()
        {
            // Lets the view re-query the confirm state after a recommendation's checked flag
            // changes.
            NotifyOfPropertyChange(() => CanConfirmCoreCategorySelectionsView);
        }

        #endregion

        #region private methods.

        /// <summary>
        /// 加载信息。
        /// </summary>
        /// <param name="catCode">当前类目编码。</param>
        /// <param name="sameCatCodes">可以匹配的类目编码。</param>
        private void LoadInfos(long catCode, IList<long> sameCatCodes)
        {
            // The selections are cleared before loading, so a code that resolves to fewer levels
            // does not leave nodes from an earlier call behind.
            SelectedFirstCoreCategory = SelectedSecondCoreCategory = SelectedThirdCoreCategory = null;
            LoadSameAsSystemDataInfos(catCode, sameCatCodes);
            LoadLevelInfos(catCode);
        }

        /// <summary>
        /// 加载层级类目信息。
        /// </summary>
        /// <param name="catCode">当前类目编码。</param>
        private void LoadLevelInfos(long catCode)
        {
            // The setters run in order first, second, third, and the last one to touch the flag
            // wins. For a third-level code, first clears it, a second with children keeps it
            // false, and the third sets it true.
            var levelsInfo = GetLevelsInfo(catCode);
            SelectedFirstCoreCategory = levelsInfo.First;
            SelectedSecondCoreCategory = levelsInfo.Second;
            SelectedThirdCoreCategory = levelsInfo.Third;
        }

        /// <summary>
        /// 加载与系统数据一致的信息。
        /// </summary>
        /// <param name="currentCatCode">当前类目编码。</param>
        /// <param name="catCodes">可以匹配的类目编码。</param>
        private void LoadSameAsSystemDataInfos(long currentCatCode, IList<long> catCodes)
        {
            // The dictionary and its default view are created once and reused; later calls only
            // clear and refill them, so the bound view stays the same object.
            if (_sameAsSystemDataInfos == null)
            {
                _sameAsSystemDataInfos = new Dictionary<long, CommonTuple<string, bool>>();
                SameAsSystemDataCodeAndTextCollectionView = CollectionViewSource.GetDefaultView(_sameAsSystemDataInfos);
            }

            _sameAsSystemDataInfos.Clear();

            if (catCodes != null)
            {
                foreach (var catCode in catCodes)
                {
                    // A candidate is skipped when its second level cannot be resolved, or when it
                    // has no third level and its second level still has children (it is not a
                    // leaf).
                    var tuple = GetLevelsInfo(catCode);
                    // 仅当二级有值的时候才能进行添加到列表里
                    if (tuple.Second != null)
                    {
                        // 一级二级存在，但是，没有三级，且二级拥有子级的，不给予添加。
                        if (!(tuple.Third == null && tuple.Second.Children != null && tuple.Second.Children.Any()))
                        {
                            // Indexer assignment, so a duplicate candidate overwrites its entry
                            // and does not raise the count.
                            _sameAsSystemDataInfos[tuple.Third != null ? tuple.Third.CAT_CODE : tuple.Second.CAT_CODE]
                                    = new CommonTuple<string, bool>(FormatInfoText(tuple.First, tuple.Second, tuple.Third), false);

                            // The check runs only after an addition, so the scan stops as soon as
                            // four distinct entries exist.
                            if (_sameAsSystemDataInfos.Count == recommendInfosLimitCount)
                                break;
                        }
                    }
                }
            }
            // The current category is pre-checked only if it survived the filtering above.
            if (_sameAsSystemDataInfos.ContainsKey(currentCatCode))
                _sameAsSystemDataInfos[currentCatCode].Second = true;
            // A plain Dictionary raises no change notifications, so the view must be refreshed by
            // hand after refilling.
            _sameAsSystemDataCodeAndTextCollectionView.Refresh();
        }

        /// <summary>
        /// 获取层级类目信息元组（直接对用的类目对象）。
        /// </summary>
        /// <param name="catCode">类目编码。</param>
        /// <returns>返回类目对象元组。</returns>
        /// <remarks>
        /// 按层级列表来源获取， 如果能得到完整的信息， 那么这个对象的结果三个CoreCategoryCn对象被赋值， 分别表示第一级分类、第二个分类、第三级分类。
        /// </remarks>
        private CommonTuple<CoreCategoryCn, CoreCategoryCn, CoreCategoryCn> GetLevelsInfo(long catCode)
        {
            CoreCategoryCn first = null;
            CoreCategoryCn second = null;
            CoreCategoryCn third = null;

            // Code 0 yields an all-null tuple.
            if (catCode != 0)
            {
                // The first level is the first two digits followed by eight zeros. For example,
                // 1203050000 gives 1200000000.
                string firstCode = catCode.ToString().Substring(0, 2) + "00000000";
                // 一级编码。
                first = CoreCategoryCnList.FirstOrDefault(c => c.CAT_CODE == long.Parse(firstCode));
                if (first != null && first.Children != null)
                {
                    // The level is judged by the code's length after trailing zeros are trimmed.
                    // 1203000000 trims to "1203" (length 4), so it is looked up directly among the
                    // first level's children. 1203050000 trims to "120305" (length 6), so its
                    // second level is 1203000000 and the code itself is then looked up among that
                    // node's children. Longer codes resolve only the first level.
                    if (catCode.ToString().TrimEnd('0').Length <= 4)
                    {
                        // 二级编码。
                        second = first.Children.FirstOrDefault(c => c.CAT_CODE == catCode);
                    }
                    else if (catCode.ToString().TrimEnd('0').Length <= 6)
                    {
                        // 二级编码。
                        string secondCode = catCode.ToString().Substring(0, 4) + "000000";
                        // The second-level lookup reuses the first four digits padded with six
                        // zeros.
                        second = first.Children.FirstOrDefault(c => c.CAT_CODE == long.Parse(secondCode));

                        if (second != null && second.Children != null)
                        {
                            // 需要的编码。
                            third = second.Children.FirstOrDefault(c => c.CAT_CODE == catCode);
                        }
                    }
                }
            }
            return new CommonTuple<CoreCategoryCn, CoreCategoryCn, CoreCategoryCn>(first, second, third);
        }

        /// <summary>
        /// 点击确认选择按钮。
        /// </summary>
        public void ConfirmCoreCategorySelectionsView()
        {
            long catCode = 0;
            int catLevel = 0;
            // In tree mode, the reported code and level come from the deepest selected node
            // (third, else second).
            if (IsChooseLevelListCategory)
            {
                // The backing field is written directly, so no change notification is raised for
                // the text.
                _selectedCoreCategoryText = FormatInfoText(_selectedFirstCoreCategory, _selectedSecondCoreCategory, _selectedThirdCoreCategory);
                var cnTempCat = _selectedThirdCoreCategory ?? _selectedSecondCoreCategory;
                catCode = cnTempCat.CAT_CODE;
                catLevel = cnTempCat.CAT_LEVEL;
            }
            else
            {
                // In recommendation mode, the first checked entry is used.
                var selectedCoreCategory = _sameAsSystemDataInfos.FirstOrDefault(x => x.Value.Second);

                _selectedCoreCategoryText = selectedCoreCategory.Value.First;
                catCode = selectedCoreCategory.Key;
                // The level is derived from the digits: more than four significant digits means
                // level 3. For example, 1203050000 → "120305" → 3, and 1203000000 → "1203" → 2.
                catLevel = catCode.ToString().TrimEnd('0').Length > 4 ? 3 : 2;
            }
            // The text and code above are computed even when no callback is set; only the report
            // is skipped.
            if (_confirmCoreCategorySelections == null)
                return;

            _confirmCoreCategorySelections(_selectedCoreCategoryText, catCode, catLevel);
        }

        private string FormatInfoText(CoreCategoryCn firstInfo, CoreCategoryCn secondInfo, CoreCategoryCn thirdInfo)
        {
            // Missing levels become empty strings and the trailing separators are trimmed. For
            // example, first "A", second "B", third null gives "A > B > " and then "A > B".
            return string.Format("{0} > {1} > {2}", firstInfo == null ? string.Empty : firstInfo.CAT_NAME_CN
                , secondInfo == null ? string.Empty : secondInfo.CAT_NAME_CN
                , thirdInfo == null ? string.Empty : thirdInfo.CAT_NAME_CN).TrimEnd(' ', '>');
        }


        public void Cancel()
        {
            // A null text and zero code and level tell the caller that no category was chosen.
            if (_confirmCoreCategorySelections != null)
                _confirmCoreCategorySelections(null, 0, 0);
        }

        #endregion
    }
}
