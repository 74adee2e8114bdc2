/*
 * Splits an inquiry bill's products into groups by the text segments of each product's category
 * path, lets the user move products between groups or remove them, and saves each group as a new
 * inquiry bill. OnInitialize runs Split to build the groups, then RefreshOtherBillList, which
 * fills each group's move-target indexes, product bill indexes and default titles. Each edit
 * command changes the shown list and calls RefreshOtherBillList again. SaveAndPublish saves one
 * bill copy per group and passes the groups to the action stored by Init, so Init must run before
 * it.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Infrastructure.Commons;
using Quabevo.Module.Infrastructure.Constants;
using Quabevo.Module.Infrastructure.ViewModels.Commons;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Infrastructure.Events;
using Quabevo.Module.Interface.Infrastructure.Services;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Quabevo.Module.InquireBill.ViewModels
{
    public class InquireBillSplitDetailViewModel : DetailViewModel<InquireBillInfo>, IInquireBillSplitDetailViewModel
    {
        private List<InquireBillSplitInfo> _inquireBillSplitInfos;
        public List<InquireBillSplitInfo> InquireBillSplitInfos
        {
            get => _inquireBillSplitInfos;
            set
            {
                _inquireBillSplitInfos = value;
                NotifyOfPropertyChange(() => InquireBillSplitInfos);
            }
        }
        /// <summary>
        /// Counters that number new groups as "询价单N" in the level-2 and level-3 lists; Split resets
        /// both to 1 before grouping.
        /// </summary>
        private int level2ListIndex = 1;
        private int level3ListIndex = 1;

        private Action<object> closedAction;
        /// <summary>
        /// Set by SortByCat to the category path of the last product in the group it compares
        /// against; CheckCatEqualAtLevel receives it as a parameter.
        /// </summary>
        private string lastProdCatCn = null;

        bool _splitMode;
        public bool SplitMode { get => _splitMode; }
        List<InquireBillSplitInfo> _splitInfosSortByLevel2;
        List<InquireBillSplitInfo> _splitInfosSortByLevel3;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = "拆分设置";

            CurrentInfo = _anotherInfo as InquireBillInfo;
            Split();
            _splitMode = true;
            // The shown list and _splitInfosSortByLevel3 are then the same list object, so the
            // removals made by the commands also change the level-3 grouping.
            InquireBillSplitInfos = _splitInfosSortByLevel3;
            RefreshOtherBillList();
        }

        public override void Init(object obj, Action<object> action)
        {
            base.Init(obj, action);
            closedAction = action;
        }

        void Split()
        {
            level2ListIndex = 1;
            level3ListIndex = 1;
            _splitInfosSortByLevel2 = new List<InquireBillSplitInfo>();
            // The placeholder at index 0 collects products whose path has no third segment; it is
            // emptied and removed at the end of Split.
            _splitInfosSortByLevel3 = new List<InquireBillSplitInfo>() { new InquireBillSplitInfo { InquireBillTitle = "temp" } };

            // Sorting by the full path puts products with equal segments next to each other, so
            // SortByCat only compares each product with the last product of the last group.
            var _prodSortByCat = CurrentInfo.UIProdInfos.OrderBy(info => info.QuabevoCatCnFullText).ToList().Select(ProdOfBillSplited.Copy).ToList();
            lastProdCatCn = string.Empty;
            foreach (var prodInfo in _prodSortByCat)
            {
                SortByCat(prodInfo, 2, false);
                SortByCat(prodInfo, 3, true);
            }

            // Second pass: products without a third segment are regrouped by segment 2 only and
            // appended to the level-3 list. They join the last group when its last product has the
            // same second segment; otherwise they start a new group.
            _prodSortByCat = _splitInfosSortByLevel3.First().Prods.OrderBy(info => info.QuabevoCatCnFullText).ToList();
            _splitInfosSortByLevel3.First().Prods.Clear();
            foreach (var prodInfo in _prodSortByCat)
            {
                SortByCat(prodInfo, 2, true);
            }
            _splitInfosSortByLevel3.RemoveAt(0);
        }

        void SortByCat(ProdOfBillSplited prodInfoOfInquire, int checkLevel, bool byLevel3)
        {
            var _tmpLst = byLevel3 ? _splitInfosSortByLevel3 : _splitInfosSortByLevel2;
            // For the level-3 list, the last group can be the placeholder with no products, which
            // gives null and so starts a new group.
            if (true == byLevel3)
                lastProdCatCn = _tmpLst.Last().Prods.Count > 0 ? _tmpLst.Last().Prods.Last().QuabevoCatCnFullText : null;
            else
                lastProdCatCn = _tmpLst.Count > 0 ? _tmpLst.Last().Prods.Last().QuabevoCatCnFullText : null;

            switch (CheckCatEqualAtLevel(lastProdCatCn, prodInfoOfInquire.QuabevoCatCnFullText, checkLevel))
            {
                #region HaveNoLevel3
                case CatCheckResult.HaveNoLevel3:
                    _tmpLst.First().Prods.Add(prodInfoOfInquire);
                    break;
                #endregion
                #region Equal
                case CatCheckResult.Equal:
                    // Adds "等" once to a group title that has grown past one product, and keeps
                    // the default title equal to it so RefreshOtherBillList still treats the title
                    // as unedited.
                    _tmpLst.Last().InquireBillTitle += _tmpLst.Last().InquireBillTitle.Contains("等") ? string.Empty : "等";
                    _tmpLst.Last().DefaultBillTitle = _tmpLst.Last().InquireBillTitle;
                    _tmpLst.Last().Prods.Add(prodInfoOfInquire);
                    break;
                #endregion
                #region Unqual
                case CatCheckResult.Unqual:
                    _tmpLst.Add(new InquireBillSplitInfo
                    {
                        Index = $"询价单{(byLevel3 ? level3ListIndex++ : level2ListIndex++)}",
                        InquireBillTitle = prodInfoOfInquire.ProdName,
                        DefaultBillTitle = prodInfoOfInquire.ProdName,
                        Prods = new List<ProdOfBillSplited>() { prodInfoOfInquire },
                    });
                    break;
                #endregion
            }
        }

        CatCheckResult CheckCatEqualAtLevel(string lastProdCatCn, string prodCatCn, int level)
        {
            // Example: "A > B" has no third segment, so in the level-3 check it goes to the
            // placeholder group.
            if (level == 3 && GetCatCnAtLevel(prodCatCn, 3) == null)
            {
                return CatCheckResult.HaveNoLevel3;
            }
            else
            {
                if (lastProdCatCn == null)
                {
                    return CatCheckResult.Unqual;
                }
                else
                {
                    var _equal = true;
                    // GetCatCnAtLevel returns null for level 1, so segment 1 always matches and
                    // only segments 2 up to level decide equality.
                    for (int i = 1; i <= level; i++)
                    {
                        _equal = GetCatCnAtLevel(lastProdCatCn, i) == GetCatCnAtLevel(prodCatCn, i) ? _equal : false;
                    }
                    if (!_equal)
                    {
                        return CatCheckResult.Unqual;
                    }
                    else return CatCheckResult.Equal;
                }
            }
        }

        string GetCatCnAtLevel(string fullText, int level)
        {
            if (fullText == null)
                return null;
            if (level == 2 || level == 3)
            {
                // Example: "A > B > C" gives "B" for level 2 and "C" for level 3; "A > B" gives
                // null for level 3.
                var _splits = fullText.Split('>');
                if (level <= _splits.Length)
                {
                    return _splits[level - 1].Trim();
                }
                else return null;
            }
            else return null;
        }

        #region commands
        public void RemoveBill(InquireBillSplitInfo billSplitInfo)
        {
            InquireBillSplitInfos.Remove(billSplitInfo);
            RefreshOtherBillList();
        }
        public void RemoveProd(ProdOfBillSplited prodInfo)
        {
            // Products find their group through CurrentBillIndex, which RefreshOtherBillList sets;
            // a group left empty is removed.
            var _oldSplit = InquireBillSplitInfos.SingleOrDefault(info => info.Index == prodInfo.CurrentBillIndex);
            _oldSplit.Prods.Remove(prodInfo);
            if (_oldSplit.Prods.Count == 0)
            {
                InquireBillSplitInfos.Remove(_oldSplit);
            }
            RefreshOtherBillList();
        }

        public void ProdChanged(ProdOfBillSplited prodInfo, SelectionChangedEventArgs args)
        {
            if (args.AddedItems.Count > 0)
            {
                // The selected item is the index text of the target group, taken from that group's
                // InquireBillIndexes list.
                var _newSplit = InquireBillSplitInfos.SingleOrDefault(info => info.Index == args.AddedItems[0].ToString());
                _newSplit.Prods.Insert(0, prodInfo);

                // CurrentBillIndex still names the previous group here, because
                // RefreshOtherBillList only updates it afterwards.
                var _oldSplit = InquireBillSplitInfos.SingleOrDefault(info => info.Index == prodInfo.CurrentBillIndex);

                if (_oldSplit.Prods.Contains(prodInfo))
                {
                    _oldSplit.Prods.Remove(prodInfo);
                }

                if (_oldSplit.Prods.Count == 0)
                {
                    InquireBillSplitInfos.Remove(_oldSplit);
                }
                RefreshOtherBillList();
            }
        }

        void RefreshOtherBillList()
        { 
            foreach (var billSplit in InquireBillSplitInfos)
            {
                // Each group offers every other group's index as a move target, so a product
                // cannot be moved into its own group.
                var _otherIndexes = InquireBillSplitInfos.Select(sInfo => sInfo.Index).ToList();
                _otherIndexes.Remove(billSplit.Index);

                foreach (var prodInfo in billSplit.Prods)
                {
                    prodInfo.CurrentBillIndex = billSplit.Index;
                }
                billSplit.InquireBillIndexes = _otherIndexes;
                // Titles the user changed no longer equal the default and are kept; unchanged
                // titles become "采购" plus the first product name, with "等" added when the group
                // has more than one product.
                if (billSplit.InquireBillTitle == billSplit.DefaultBillTitle)
                {
                    billSplit.InquireBillTitle = $"采购{billSplit.Prods.First().ProdName}" + (billSplit.Prods.Count > 1 ? "等" : string.Empty);
                    billSplit.DefaultBillTitle = billSplit.InquireBillTitle;
                }
            }
 
            // List<T> raises no change notifications for its items, so setting null and then the
            // list again makes the bound view read the groups anew.
            InquireBillSplitInfos = null;
            InquireBillSplitInfos = SplitMode ? _splitInfosSortByLevel3 : _splitInfosSortByLevel2;
        }

        public void SaveAndPublish()
        {
            var _irepo = IocApp.Get<IInquireBillRepository>();
            foreach (var billSplit in InquireBillSplitInfos)
            {
                var _newBillInfo = InquireBillInfo.Copy(_currentInfo, true);

                _newBillInfo.BillTitle = billSplit.InquireBillTitle;
                // The maximum count is read again for each group after the previous group was
                // saved. The bill number uses it plus one, padded to four digits; for example, 41
                // gives the suffix "0042".
                var _max = _irepo.GetMaxCount<InquireBillInfo>();
                _max++;
                _newBillInfo.BillNo = $"XJ-{DateTime.Now.ToString("yyyyMMdd")}-{_max.ToString($"D{4}")}";

                _newBillInfo.ProdInfos = new List<ProdInfoOfInquire>();
                _newBillInfo.ProdNos = new List<string>();

                foreach (var prod in billSplit.Prods)
                {
                    // The original product line is matched by product number and quantity, and the
                    // first match is copied into the new bill.
                    var _OldProd = CurrentInfo.ProdInfos.FirstOrDefault(p => p.ProdNo == prod.ProdNo && p.Quantity == prod.Quantity);
                    _newBillInfo.ProdInfos.Add(ProdInfoOfInquire.Copy(_OldProd));
                    _newBillInfo.ProdNos.Add(_newBillInfo.ProdInfos.Last().ProdNo);
                }

                // Stored on the group so that the action called after closing gets each group
                // together with the bill saved for it.
                billSplit.BillInfo = _newBillInfo;

                _irepo.Save(_newBillInfo, true);
            }
            IocApp.Get<IInquireBillListManagerViewModel>().RefreshData();
            TryClose();
            closedAction(InquireBillSplitInfos);
        }

        #endregion

        /// <summary>
        /// 取消时
        /// </summary>
        public void Close()
        {
            string msg = "拆分信息没有提交，是否确认返回？";
            // The view closes only when the user confirms the warning; any other answer keeps the
            // unsaved split open.
            var result = Special.Theme.Views.MessageDialogView.ShowWarning(this.SelfView, msg);
            if (result == Special.Theme.Views.MessageDialogResult.Affirmative)
            {
                TryClose();
            }
        }
    }
}
