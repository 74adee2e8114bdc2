/*
 * Splits one inquire bill into several by product category and saves each part as a new bill. On
 * initialize, Split groups copies of the bill's products twice: by category up to level 2, and by
 * category up to level 3, with products lacking a third level regrouped by level 2 into the
 * level-3 list. SplitMode picks which list is shown and edited. The user can move products between
 * bills or remove products and bills, and RefreshOtherBillList runs after each change to restamp
 * indexes, move targets and default titles. SaveAndPublish writes one bill per group and hands the
 * groups to the Init callback.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.InquireBill;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Quabevo.View.InquireBill.ViewModels
{
    public class InquireBillSplitDetailViewModel : DetailViewModel<InquireBillInfo>, IInquireBillSplitDetailViewModel
    {
        private IInquireService _inquireService;
        private IProdInfoService _prodInfoService;

        /// <summary>
        /// Set to one of the two mode lists itself, not a copy, so removals made through it change
        /// that mode's grouping.
        /// </summary>
        private List<InquireBillSplitInfo> _inquireBillSplitInfos;
        /// <summary>
        /// Callback kept from Init and invoked by SaveAndPublish with the split bills; it stays
        /// null until Init runs.
        /// </summary>
        private Action<object> closedAction;

        public InquireBillSplitDetailViewModel(
            IInquireService inquireService,
            IProdInfoService prodInfoService
            )
        {
            _inquireService = inquireService;
            _prodInfoService = prodInfoService;
        }

        public List<InquireBillSplitInfo> InquireBillSplitInfos
        {
            get { return _inquireBillSplitInfos; }
            set
            {
                _inquireBillSplitInfos = value;
                NotifyOfPropertyChange(() => InquireBillSplitInfos);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            DisplayName = "拆分设置";
            // The bill to split arrives in the base class's _anotherInfo and is taken as
            // CurrentInfo before Split reads its UIProdInfos.
            CurrentInfo = _anotherInfo as InquireBillInfo;
            Split();
            // The backing field is set directly so the SplitMode setter's list switch and refresh
            // do not run yet; level-3 grouping is the view shown first.
            _splitMode = true;
            NotifyOfPropertyChange(() => SplitMode);
            InquireBillSplitInfos = _splitInfosSortByLevel3;
            RefreshOtherBillList();
        }
        public override void Init(Object obj, Action<object> action)
        {
            base.Init(obj, action);
            // Kept for SaveAndPublish, which calls it with the split bills after saving.
            closedAction = action;
        }
        /// <summary>
        /// Counters for the numbered Index of new groups, one per list; they are post-incremented,
        /// so the first group in each list is numbered 1.
        /// </summary>
        private int level2ListIndex = 1;
        private int level3ListIndex = 1;
        private void Split()
        {
            level2ListIndex = 1;
            level3ListIndex = 1;
            _splitInfosSortByLevel2 = new List<InquireBillSplitInfo>();
            // Slot 0 is a placeholder that collects products with no third category level during
            // the first pass; its products are later regrouped and the slot is removed.
            _splitInfosSortByLevel3 = new List<InquireBillSplitInfo>()
            {
                new InquireBillSplitInfo(){InquireBillTitle = "temp"}
            };
            // Sorting by full category text puts products of one category next to each other,
            // which the grouping needs because each product is compared only with the last product
            // of the last group. Copies are made so CurrentBillIndex and moves act on the copies,
            // not on the bill's own product objects.
            List<ProdOfBillSplited> prods = CurrentInfo.UIProdInfos.OrderBy(info => info.QuabevoCatCnFullText)
                .ToList().Select(ProdOfBillSplited.Copy).ToList();
            lastProdCatCn = String.Empty;
            foreach (var prod in prods)
            {
                //1，2级相同的放在一个询价单
                SortByCat(prod, 2, false);
                //1，2，3级相同的放在一个询价单
                SortByCat(prod, 3, true);
                //安1，2，3级相同的询价单，合并到1，2级相同的表中
            }
            // Products without a third level are regrouped by levels up to 2 and appended to the
            // level-3 list. Each is compared with the last product of the list's last group, so
            // one may join the last level-3 group when the level-2 names match; with only the
            // cleared placeholder left, the first one starts a new group.
            prods = _splitInfosSortByLevel3.First().Prods.OrderBy(info => info.QuabevoCatCnFullText).ToList();
            _splitInfosSortByLevel3.First().Prods.Clear();
            foreach (var prod in prods)
            {
                SortByCat(prod, 2, true);
            }
            // Drops the placeholder; its products now sit in later groups.
            _splitInfosSortByLevel3.RemoveAt(0);
        }

        /// <summary>
        /// Scratch value for SortByCat; each call overwrites it before use, so the Empty set in
        /// Split is never read.
        /// </summary>
        private string lastProdCatCn;
        /// <summary>
        /// Places one product into the level-2 or level-3 list by comparing its category at levels
        /// 1 to checkLevel with the last product of that list's last group. Equal joins that group
        /// and marks its title with a single '等'; different starts a new numbered group titled with
        /// the product name; a missing third level at checkLevel 3 sends it to the placeholder in
        /// slot 0.
        /// </summary>
        private void SortByCat(ProdOfBillSplited prodInfoOfInquire, int checkLevel, bool byLevel3)
        {
            IList<InquireBillSplitInfo> splitInfos;

            if (byLevel3)
            {
                // The placeholder's product list may be empty, hence the count check; a null
                // result makes the product start a new group.
                lastProdCatCn = _splitInfosSortByLevel3.Last().Prods.Count > 0 ?
                    _splitInfosSortByLevel3.Last().Prods.Last().QuabevoCatCnFullText : null;
                splitInfos = _splitInfosSortByLevel3;
            }
            else
            {
                // Every level-2 group is created holding one product, so Prods.Last() there has an
                // item.
                lastProdCatCn = _splitInfosSortByLevel2.Count > 0 ?
                    _splitInfosSortByLevel2.Last().Prods.Last().QuabevoCatCnFullText : null;
                splitInfos = _splitInfosSortByLevel2;
            }

            var catCompareResult = CheckCatEqualAtLevel(lastProdCatCn,
                prodInfoOfInquire.QuabevoCatCnFullText, checkLevel);

            switch (catCompareResult)
            {
                case CatCheckResult.HaveNoLevel3:
                    splitInfos.First().Prods.Add(prodInfoOfInquire);
                    return;
                case CatCheckResult.Equal:
                    splitInfos.Last().InquireBillTitle +=
                        splitInfos.Last().InquireBillTitle.Contains("等") ? String.Empty : "等";
                    splitInfos.Last().DefaultBillTitle = splitInfos.Last().InquireBillTitle;
                    splitInfos.Last().Prods.Add(prodInfoOfInquire);
                    return;
                case CatCheckResult.Unqual:
                    splitInfos.Add(new InquireBillSplitInfo()
                    {
                        Index = "询价单" + (byLevel3 ? level3ListIndex++ : level2ListIndex++),
                        InquireBillTitle = prodInfoOfInquire.ProdName,
                        DefaultBillTitle = prodInfoOfInquire.ProdName,
                        Prods = new List<ProdOfBillSplited>() { prodInfoOfInquire }
                    });
                    return;
            }
        }
        /// <summary>
        /// GetCatCnAtLevel returns null for level 1, so the loop compares in effect level 2, plus
        /// level 3 when level is 3. The HaveNoLevel3 check comes before the null check, so a
        /// product without a third level goes to the placeholder even when there is no previous
        /// product.
        /// </summary>
        private CatCheckResult CheckCatEqualAtLevel(string lastProdCatCn, string prodCatCn, int level)
        {
            if (level == 3)
            {
                if (GetCatCnAtLevel(prodCatCn, 3) == null)
                    return CatCheckResult.HaveNoLevel3;
            }
            if (lastProdCatCn == null)
                return CatCheckResult.Unqual;
            bool isEqual = true;
            for (int i = 1; i <= level; i++)
            {
                isEqual &= GetCatCnAtLevel(lastProdCatCn, i) ==
                    GetCatCnAtLevel(prodCatCn, i);
            }
            return isEqual ? CatCheckResult.Equal : CatCheckResult.Unqual;
        }
        /// <summary>
        /// Example: 'A &gt; B &gt; C' splits on '&gt;' into 'A ', ' B ', ' C'; level 2 yields 'B'
        /// and level 3 yields 'C', while 'A &gt; B' at level 3 yields null because 3 exceeds its
        /// two parts. Levels other than 2 or 3 give null.
        /// </summary>
        private string GetCatCnAtLevel(string fullText, int level)
        {
            if (fullText == null)
                return null;
            if (level == 2 || level == 3)
            {
                var texts = fullText.Split('>');
                return level <= texts.Length ?
                    texts[level - 1].Trim() : null;
            }
            return null;
        }
        /// <summary>
        /// Removes the bill from the shown list, which is the current mode's list itself, so the
        /// removal remains after switching modes back.
        /// </summary>
        public void RemoveBill(InquireBillSplitInfo billSplitInfo)
        {
            InquireBillSplitInfos.Remove(billSplitInfo);
            RefreshOtherBillList();
        }

        /// <summary>
        /// Finds the product's group by CurrentBillIndex, which RefreshOtherBillList keeps current;
        /// a group left empty is dropped because the refresh reads Prods.First() of every group.
        /// </summary>
        public void RemoveProd(ProdOfBillSplited prodInfo)
        {
            //获取目标询价单
            var splitInfo = InquireBillSplitInfos.SingleOrDefault(info =>
                info.Index == prodInfo.CurrentBillIndex);
            //从目标询价单删除货品
            splitInfo.Prods.Remove(prodInfo);
            if (splitInfo.Prods.Count == 0)
                InquireBillSplitInfos.Remove(splitInfo);
            RefreshOtherBillList();
        }
        /// <summary>
        /// Handles picking a target bill for a product; the target Index is the first added
        /// selection item as text. The product is inserted at the top of the target before being
        /// removed from the group named by its CurrentBillIndex, which keeps the old value until
        /// the refresh restamps it.
        /// </summary>
        public void ProdChanged(ProdOfBillSplited prodInfo, SelectionChangedEventArgs args)
        {
            if (args.AddedItems.Count > 0)
            {
                //获取目标询价单
                var targetBillSplitInfo = InquireBillSplitInfos.SingleOrDefault(info =>
                    info.Index == args.AddedItems[0].ToString());
                //加入目标询价单
                targetBillSplitInfo.Prods.Insert(0, prodInfo);
                //获取原始询价单
                var currentSplitInfo = InquireBillSplitInfos.SingleOrDefault(info =>
                    info.Index == prodInfo.CurrentBillIndex);
                //从原始询价单删除货品
                if (currentSplitInfo.Prods.Contains(prodInfo))
                    currentSplitInfo.Prods.Remove(prodInfo);

                if (currentSplitInfo.Prods.Count == 0)
                    InquireBillSplitInfos.Remove(currentSplitInfo);
                RefreshOtherBillList();
            }
        }
        /// <summary>
        /// For each group, lists the Index values of all other groups as move targets and stamps
        /// each product's CurrentBillIndex. It rebuilds the title as '采购' plus the first product
        /// name, with '等' when there are two or more products, only while the title still equals
        /// DefaultBillTitle, so a title the user edited is kept. Every group must hold a product
        /// here.
        /// </summary>
        private void RefreshOtherBillList()
        {
            List<string> otherBills;
            foreach (var splitInfo in InquireBillSplitInfos)
            {
                otherBills = InquireBillSplitInfos.Select(
                    sInfo => sInfo.Index)
                    .ToList();
                otherBills.Remove(splitInfo.Index);
                //更新当前ProdIndex:货品当前位于的询价单
                foreach (var prod in splitInfo.Prods)
                {
                    prod.CurrentBillIndex = splitInfo.Index;
                }
                //更新转移目标Index：除去当前询价单的剩余询价单
                splitInfo.InquireBillIndexes = otherBills;
                //更新默认表头
                if (splitInfo.InquireBillTitle == splitInfo.DefaultBillTitle)
                {
                    var title = "采购" + splitInfo.Prods.First().ProdName +
                        (splitInfo.Prods.Count > 1 ? "等" : String.Empty);
                    splitInfo.InquireBillTitle = title;
                    splitInfo.DefaultBillTitle = title;
                }
            }
            // Setting null and then the list again raises two change notifications, so bound views
            // rebuild even though the list object is the same; it also reselects the list for the
            // current SplitMode.
            InquireBillSplitInfos = null;
            InquireBillSplitInfos = SplitMode ? _splitInfosSortByLevel3 : _splitInfosSortByLevel2;
        }


        /// <summary>
        /// Groupings by category up to level 2 and up to level 3, both built by Split; SplitMode
        /// switches between them.
        /// </summary>
        private List<InquireBillSplitInfo> _splitInfosSortByLevel2;
        private List<InquireBillSplitInfo> _splitInfosSortByLevel3;
        private bool _splitMode;
        /// <summary>
        /// True shows level-3 grouping and false level-2. Each list keeps its own edits, since
        /// switching only swaps the reference and refreshes.
        /// </summary>
        public bool SplitMode
        {
            get { return _splitMode; }
            set
            {
                _splitMode = value;
                InquireBillSplitInfos = value ? _splitInfosSortByLevel3 : _splitInfosSortByLevel2;
                RefreshOtherBillList();
                NotifyOfPropertyChange(() => SplitMode);
            }
        }
        public void SaveAndPublish()
        {
            // Each saved bill is added to this list, and the list is refreshed once after the
            // loop.
            var listModel = ClassFactory.GetInstance<IInquireBillListManagerViewModel>();
            foreach (InquireBillSplitInfo splitInfo in InquireBillSplitInfos)
            {
                // Each new bill starts as a copy of the bill being split, then gets its own title,
                // number and products.
                InquireBillInfo billInfo = InquireBillInfo.Copy(_currentInfo, true);
                billInfo.BillTitle = splitInfo.InquireBillTitle;
                //+1
                var currentBillNo = _inquireService.GetMaxCount();
                currentBillNo += 1;
                billInfo.BillNo = String.Format("XJ-{0}-{1}",
                    DateTime.Now.ToString("yyyyMMdd"),
                    currentBillNo.ToString("D" + 4));

                billInfo.ProdInfos = new List<ProdInfoOfInquire>();
                billInfo.ProdNos = String.Empty;
                foreach (ProdOfBillSplited prod in splitInfo.Prods)
                {
                    // Each split product is matched back to the original by product number and
                    // quantity, so the saved copy carries the original's full data, not just the
                    // five fields ProdOfBillSplited.Copy kept.
                    var info = CurrentInfo.ProdInfos.FirstOrDefault(p =>
                        p.ProdNo == prod.ProdNo && p.Quantity == prod.Quantity);
                    billInfo.ProdInfos.Add(ProdInfoOfInquire.Copy(info));
                    billInfo.ProdNos += String.Format(",{0}", billInfo.ProdInfos.Last().ProdNo);
                    // Trimming after each append keeps the list free of a leading comma: ',P1'
                    // becomes 'P1', then 'P1,P2'.
                    billInfo.ProdNos = billInfo.ProdNos.TrimStart(',');
                }
                splitInfo.BillInfo = billInfo;
                _inquireService.Save(billInfo as InquireBillInfo);
                listModel.AddInfo(billInfo);
            }
            listModel.RefreshData();
            // The window closes before the callback runs; closedAction must have been set through
            // Init.
            this.TryClose();
            closedAction.Invoke(InquireBillSplitInfos);
        }
        public void Close()
        {
            // Closing without saving needs the user's OK on this warning; any other answer keeps
            // the view open.
            string content = "拆分信息没有提交，是否确认返回？";
            var result = MessageDialogView.ShowWarning(SelfView, content);
            if (result == MessageDialogResult.OK)
            {
                this.TryClose();
            }
        }
    }
    /// <summary>
    /// One proposed bill within a split. Its numbered Index identifies it in lookups and
    /// move-target lists, and DefaultBillTitle records the last generated title so
    /// RefreshOtherBillList can tell whether the user edited InquireBillTitle. BillInfo is filled
    /// only when SaveAndPublish saves the bill.
    /// </summary>
    public class InquireBillSplitInfo : LightBillInfo
    {
        private string _inquireBillTitle;
        private bool _isPublished;
        private string _index;
        private IList<string> _inquireBillIndexes;

        public string Index
        {
            get { return _index; }
            set
            {
                _index = value;
                NotifyOfPropertyChange(() => Index);
            }
        }
        public string InquireBillTitle
        {
            get { return _inquireBillTitle; }
            set
            {
                _inquireBillTitle = value;
                NotifyOfPropertyChange(() => InquireBillTitle);
            }
        }
        public String DefaultBillTitle { get; set; }
        public bool IsPublished
        {
            get { return _isPublished; }
            set
            {
                _isPublished = value;
                NotifyOfPropertyChange(() => IsPublished);
            }
        }
        /// <summary>
        /// Indexes of the other groups in the same list, offered as places to move a product to.
        /// </summary>
        public IList<string> InquireBillIndexes
        {
            get { return _inquireBillIndexes; }
            set
            {
                _inquireBillIndexes = value;
                NotifyOfPropertyChange(() => InquireBillIndexes);
            }
        }

        private List<ProdOfBillSplited> _prods = new List<ProdOfBillSplited>();
        public List<ProdOfBillSplited> Prods
        {
            get { return _prods; }
            set
            {
                _prods = value;
                NotifyOfPropertyChange(() => Prods);
            }
        }

        public InquireBillInfo BillInfo { get; set; }
    }
    /// <summary>
    /// A product copy within a split that records the Index of the group it currently sits in. Copy
    /// carries over only name, category text, category code, product number and quantity.
    /// </summary>
    public class ProdOfBillSplited : ProdInfoOfInquire
    {
        private string _currentBillIndex;
        public string CurrentBillIndex
        {
            get { return _currentBillIndex; }
            set
            {
                _currentBillIndex = value;
                NotifyOfPropertyChange(() => CurrentBillIndex);
            }
        }

        public static ProdOfBillSplited Copy(ProdInfoOfInquire prod)
        {
            return new ProdOfBillSplited()
            {
                ProdName = prod.ProdName,
                QuabevoCatCnFullText = prod.QuabevoCatCnFullText,
                QuabevoCatCode = prod.QuabevoCatCode,
                ProdNo = prod.ProdNo,
                Quantity = prod.Quantity
            };
        }
    }
}
