/*
 * Lets the user reorder the direct child categories of one product category, then save or roll
 * back the new order. SetCategory must run first: it renumbers the children's OrderCode to 0..n-1,
 * takes a snapshot for Cancel and exposes a view sorted by OrderCode. The move methods change
 * OrderCode on the children in place and shift the neighbours so the codes stay contiguous;
 * RefreshView then re-sorts the view and marks the screen as changed. Save writes every child
 * through IProdInfoService, while Cancel copies the snapshot codes back by CatCode.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Product;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Product.ViewModels
{
    public class ProdCategoryOrderViewModel : DetailViewModel<ProdCategoryInfo>, IProdCategoryOrderViewModel
    {
        /// <summary>
        /// 类别排序改变之前数据
        /// </summary>
        private List<ProdCategoryInfo> localCategoryInfos;

        /// <summary>
        /// 用于点击取消的时候的数据静态备份
        /// </summary>
        private List<ProdCategoryInfo> originCategoryInfos;

        public ProdCategoryOrderViewModel()
        {
            localCategoryInfos = new List<ProdCategoryInfo>();
        }

        /// <summary>
        /// 节点类别
        /// </summary>
        private ICollectionView _childrenCategories;

        public ICollectionView ChildrenCategories
        {
            get { return _childrenCategories; }
            set
            {
                _childrenCategories = value;
                NotifyOfPropertyChange(() => ChildrenCategories);
            }
        }

        /// <summary>
        /// 类别排序界面初始化数据
        /// </summary>
        /// <param name="category"></param>
        public void SetCategory(ProdCategoryInfo category)
        {
            // InitialOrderCode runs before the snapshot is taken, so Cancel restores the
            // renumbered codes, not the raw stored ones.
            CurrentInfo = category;
            //获取当前类别的子类别数据
            InitialOrderCode(CurrentInfo);
            localCategoryInfos = CurrentInfo.Children.ToList();
            CopyCategories(localCategoryInfos);
            ChildrenCategories = CollectionViewSource.GetDefaultView(localCategoryInfos);
            ChildrenCategories.SortDescriptions.Clear();
            // The view re-sorts only when it is refreshed; RefreshView does that after each move.
            ChildrenCategories.SortDescriptions.Add(new SortDescription("OrderCode", ListSortDirection.Ascending));
        }

        /// <summary>
        /// 将选中的类别往上移
        /// </summary>
        /// <param name="prodCategory"></param>
        public void MoveUp(ProdCategoryInfo prodCategory)
        {
            // The new code is floored at 0. Example with codes 0,1,2,3: moving the item at 2 gives
            // newCode 1, the item at 1 shifts to 2 and the moved item takes 1. An item already at
            // 0 stays there and nothing shifts.
            var moveUpOrderCode = prodCategory.OrderCode - 1 > 0 ? prodCategory.OrderCode - 1 : 0;
            // Neighbours must shift before the moved item gets its new code; otherwise it would
            // fall inside the shifted range and be pushed back.
            ChangeOtherCategories(moveUpOrderCode, prodCategory.OrderCode, true);
            prodCategory.OrderCode = moveUpOrderCode;
        }

        /// <summary>
        /// 将选中的类别往下移
        /// </summary>
        /// <param name="prodCategory"></param>
        public void MoveDown(ProdCategoryInfo prodCategory)
        {
            // Capped at Children.Count - 1, the last slot while codes run 0..n-1. Example with
            // four children: moving the item at 1 gives 2, and the item at 2 drops to 1.
            var moveUpOrderCode = prodCategory.OrderCode + 1 > CurrentInfo.Children.Count - 1
                ? CurrentInfo.Children.Count - 1
                : prodCategory.OrderCode + 1;
            ChangeOtherCategories(moveUpOrderCode, prodCategory.OrderCode, false);
            prodCategory.OrderCode = moveUpOrderCode;
        }

        /// <summary>
        /// 将选中的类别置顶
        /// </summary>
        /// <param name="prodCategory"></param>
        public void SetToTop(ProdCategoryInfo prodCategory)
        {
            var moveUpOrderCode = 0;
            // Every child with a code below the old one moves down one slot; from code 3, children
            // at 0,1,2 become 1,2,3.
            ChangeOtherCategories(moveUpOrderCode, prodCategory.OrderCode, true);
            prodCategory.OrderCode = moveUpOrderCode;
        }

        /// <summary>
        /// 将选中的类别置底
        /// </summary>
        /// <param name="prodCategory"></param> 
        public void SetToBottom(ProdCategoryInfo prodCategory)
        {
            var moveUpOrderCode = CurrentInfo.Children.Count - 1;
            // Every child with a code above the old one moves one slot toward the top to fill the
            // freed place.
            ChangeOtherCategories(moveUpOrderCode, prodCategory.OrderCode, false);
            prodCategory.OrderCode = moveUpOrderCode;
        }

        /// <summary>
        /// 重写保存方法
        /// </summary>
        public override void Save()
        {
            base.Save();

            // The save sends CurrentInfo.Children with their edited order codes; the codes are
            // then copied back by CatCode and the default view is refreshed so other screens
            // re-sort.
            // The order codes are stored in the local PROD_CATEGORY_INFO that the product tree reads.
            var prodInfoService = ClassFactory.GetInstance<IProdInfoService>();
            // Each child is written one at a time through the service after the base save has run.
            foreach (var child in CurrentInfo.Children)
            {
                prodInfoService.UpdateProdCategory(child);
            }
            var view = CollectionViewSource.GetDefaultView(CurrentInfo.Children);
            view.Refresh();
            TryClose(true);
            // TryClose(true) closes the dialog first; the success message then shows on the normal
            // product list screen.
            ClassFactory.GetInstance<INormalProductListManagerViewModel>().MessagePopUpPanel.Show("Message_ModifySuccessfully");
        }

        /// <summary>
        /// 重写取消方法 回退
        /// </summary>
        public override void Cancel()
        {
            // When hosted in a container and leaving is refused, the edits are kept and the dialog
            // stays open.
            if(ContainerViewModel != null && !CanLeave())
                return;

            foreach (var categoryInfo in originCategoryInfos)
            {
                // Children with no match in the snapshot keep their current code.
                var prodCategoryInfo = CurrentInfo.Children.FirstOrDefault(x => x.CatCode == categoryInfo.CatCode);
                if (prodCategoryInfo != null)
                    prodCategoryInfo.OrderCode = categoryInfo.OrderCode;
            }
            TryClose();
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void RefreshView()
        {
            ChildrenCategories.Refresh();
            // Flags unsaved edits; the move methods themselves do not set it.
            HasChanged = true;
        }

        /// <summary>
        /// 复制产品类别数据
        /// </summary>
        /// <param name="categoryInfos2Copy"></param>
        private void CopyCategories(IList<ProdCategoryInfo> categoryInfos2Copy)
        {
            originCategoryInfos = new List<ProdCategoryInfo>();
            foreach (var item in categoryInfos2Copy)
                originCategoryInfos.Add(ProdCategoryInfo.Copy(item));
        }

        //修改类别的界面顺序
        private void ChangeOtherCategories(int newCode, int oldCode, bool isUp)
        {
            if (isUp)
            {
                // Moving up: children with codes in [newCode, oldCode) each go one slot lower in
                // the list (code + 1) to free the target slot.
                foreach (var item in CurrentInfo.Children.Where(prodCategoryInfo => prodCategoryInfo.OrderCode >= newCode && prodCategoryInfo.OrderCode < oldCode))
                    item.OrderCode += 1;
            }
            else
            {
                // Moving down: children with codes in (oldCode, newCode] each go one slot higher
                // (code - 1).
                foreach (var item in CurrentInfo.Children.Where(prodCategoryInfo => prodCategoryInfo.OrderCode <= newCode && prodCategoryInfo.OrderCode > oldCode))
                    item.OrderCode -= 1;
            }
        }

        /// <summary>
        /// 初始化当前选中类别的子类别的界面显示顺序，如果其子类别的界面显示顺序 不是从0开始增加
        /// 则重置 子类别的界面显示顺序
        /// </summary>
        /// <param name="prodCategory"></param>
        private void InitialOrderCode(ProdCategoryInfo prodCategory)
        {
            // Ties in OrderCode are broken by CatCode. Example: codes 5,5,9 on A,B,C become 0,1,2,
            // which removes gaps and duplicates.
            var orderItems = prodCategory.Children.OrderBy(x => x.OrderCode).ThenBy(x => x.CatCode).ToList();
            for (var i = 0; i < orderItems.Count; i++)
            {
                var item = orderItems[i];
                prodCategory.Children.First(x => x.CatCode == item.CatCode).OrderCode = i;
            }
        }
    }
}
