/*
 * Hosts the warehouse bill screens for four bill kinds (enter, out, check and allocate), each with
 * a list manager and a detail view, inside one container. A selection in the left tree reaches
 * FilterSelectedItemChanged, which asks any open detail whether it may be left and then calls
 * Navigate. Navigate either opens an empty detail for a new bill or shows the matching list
 * manager with its filter key set. SelectMarkName holds the tree key that should look selected,
 * and ChangeActiveItem keeps it in step with whichever screen becomes active. ListManagerViewModel
 * picks the list that matches the active item, and each list manager is fetched from ClassFactory
 * on every read.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.WarehouseBill;
using Caliburn.Micro;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// 单据管理View
    /// </summary>
    public class ContainerWarehouseBillManagerViewModel : BussContainerManagerViewModel, IContainerWarehouseBillManagerViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ContainerWarehouseBillManagerViewModel()
        {
            // Registers this assembly with Caliburn.Micro's AssemblySource so views in it can be
            // located for these view models; the Contains check stops repeated constructions from
            // adding it again.
            Assembly ass = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(ass))
            {
                AssemblySource.Instance.Add(ass);
            }
        }

        /// <summary>
        /// 显示第2栏的列表界面
        /// </summary>
        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // The enter list manager itself is not tested here. It still ends up at the enter
                // list through the final else, which also covers the case where nothing is active
                // yet.
                if (this.ActiveItem is IEnterWarehouseBillDetailViewModel)
                {
                    return this.EnterListManagerViewModel;
                }
                else if (this.ActiveItem is IOutWarehouseBillDetailViewModel || this.ActiveItem is IOutWarehouseBillListManagerViewModel)
                {
                    return this.OutListManagerViewModel;
                }
                else if (this.ActiveItem is ICheckWarehouseBillDetailViewModel || this.ActiveItem is ICheckWarehouseBillListManagerViewModel)
                {
                    return this.CheckListManagerViewModel;
                }
                else if (this.ActiveItem is IAllocateBillDetailViewModel || this.ActiveItem is IAllocateBillListManagerViewModel)
                {
                    return this.AllocateBillListManagerViewModel;
                }
                else
                {
                    return this.EnterListManagerViewModel;
                }
            }
        }

        /// <summary>
        /// 入库单管理ViewModel
        /// </summary>
        public IEnterWarehouseBillListManagerViewModel EnterListManagerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IEnterWarehouseBillListManagerViewModel>();
            }
        }

        /// <summary>
        /// 出库单管理ViewModel
        /// </summary>
        public IOutWarehouseBillListManagerViewModel OutListManagerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IOutWarehouseBillListManagerViewModel>();
            }
        }

        /// <summary>
        /// 检验单管理ViewModel
        /// </summary>
        public ICheckWarehouseBillListManagerViewModel CheckListManagerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<ICheckWarehouseBillListManagerViewModel>();
            }
        }

        /// <summary>
        /// 调拨单管理ViewModel
        /// </summary>
        public IAllocateBillListManagerViewModel AllocateBillListManagerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IAllocateBillListManagerViewModel>();
            }
        }

        /// <summary>
        /// 激活事件
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // On the first activation, with no screen shown, the enter bill list opens as the
            // default.
            if (this.ActiveItem == null)
            {
                ViewManager.ShowList(this.EnterListManagerViewModel);
            }
        }

        /// <summary>
        /// 变更第三栏的ItemSource
        /// </summary>
        /// <param name="newItem"></param>
        /// <param name="closePrevious"></param>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            // The base switch runs first, so ListManagerViewModel, read further down, already
            // reflects the new active item.
            base.ChangeActiveItem(newItem, closePrevious);
            if (newItem is IListManagerViewModel)
            {
                // Only an empty key or the generic "AllManager" is replaced, so a more specific
                // key already chosen in the tree is kept. For example, showing the out list while
                // the key is "AllManager" sets it to "AllOutManager".
                if (this.SelectMarkName.IsNullOrEmpty() || this.SelectMarkName == "AllManager")
                {
                    if (newItem is IEnterWarehouseBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllEnterManager";
                    }
                    else if (newItem is IOutWarehouseBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllOutManager";
                    }
                    else if (newItem is ICheckWarehouseBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllCheckManager";
                    }
                    else if (newItem is IAllocateBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllocateManager";
                    }
                    else
                    {
                        // A list manager of any other type falls back to the enter root key,
                        // matching the fallback in ListManagerViewModel.
                        this.SelectMarkName = "AllEnterManager";
                    }
                }
            }
            else if (newItem is IDetailViewModel && (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.New)
            {
                // A detail opened to create a bill points the tree at the root key of its bill
                // kind. A detail of any other type leaves the key unchanged.
                if (newItem is IEnterWarehouseBillDetailViewModel)
                {
                    this.SelectMarkName = "AllEnterManager";
                }
                else if (newItem is IOutWarehouseBillDetailViewModel)
                {
                    this.SelectMarkName = "AllOutManager";
                }
                else if (newItem is ICheckWarehouseBillDetailViewModel)
                {
                    this.SelectMarkName = "AllCheckManager";
                }
                else if (newItem is IAllocateBillDetailViewModel)
                {
                    this.SelectMarkName = "AllocateManager";
                }
            }
            else if (newItem is IDetailViewModel && (newItem as IDetailViewModel).DetailViewModelMode == DetailViewModelMode.List)
            {
                // A detail opened from a list mirrors that list's LeftFilterKey, so the tree keeps
                // the filter the list was showing. An empty key or "AllManager" maps to the root
                // key of the list's bill kind.
                if (this.ListManagerViewModel.LeftFilterKey.IsNullOrEmpty()
                    || this.ListManagerViewModel.LeftFilterKey == "AllManager")
                {
                    if (this.ListManagerViewModel is IEnterWarehouseBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllEnterManager";
                    }
                    else if (this.ListManagerViewModel is IOutWarehouseBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllOutManager";
                    }
                    else if (this.ListManagerViewModel is ICheckWarehouseBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllCheckManager";
                    }
                    else if (this.ListManagerViewModel is IAllocateBillListManagerViewModel)
                    {
                        this.SelectMarkName = "AllocateManager";
                    }
                }
                else
                {
                    this.SelectMarkName = this.ListManagerViewModel.LeftFilterKey;
                }
            }
            // This is raised on every call, even when no branch changed the key, so the bound tree
            // re-reads its selection.
            this.NotifyOfPropertyChange(() => this.SelectMarkName);
        }

        /// <summary>
        /// LeftTree的SelectItemChanged事件
        /// </summary>
        /// <param name="e"></param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string key = string.Empty;
            // A missing event or a missing new value gives a null key. Navigate ignores it, but it
            // is still compared with SelectMarkName and then stored.
            if (e == null || e.NewValue == null)
            {
                key = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                // The key comes from the item's SelectMark. A new value that is not a TreeViewItem
                // leaves the key as an empty string, which matches no branch in Navigate.
                key = (e.NewValue as Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx.TreeViewItemEx).SelectMark;
            }
            // The cache is cleared before any decision is made, so it is cleared even when the
            // navigation below is refused.
            ViewManager.ClearCacheContainer();
            // Selecting the current key again does nothing on a list screen. A detail in New mode
            // falls through to the normal path. Any other detail goes back to its list only if
            // CanLeaveWithClose allows it, and SelectMarkName is left alone because it already
            // matches.
            if (key == this.SelectMarkName)
            {
                if (!(this.ActiveItem is IDetailViewModel))
                {
                    return;
                }
                if ((this.ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if (this.ActiveItem.SaftyGetProperty<bool, IDetailViewModel>((IDetailViewModel containerViewModel) => containerViewModel.CanLeaveWithClose()))
                    {
                        Navigate(key);
                    }
                    return;
                }
            }
            if (this.ActiveItem != null && this.ActiveItem is IDetailViewModel)
            {
                // When the open detail refuses to be left, marking the event handled and returning
                // keeps the current screen, and SelectMarkName is left as it was.
                if (!this.ActiveItem.SaftyGetProperty<bool, IDetailViewModel>((IDetailViewModel containerViewModel) => containerViewModel.CanLeaveWithClose()))
                {
                    if (e != null)
                    {
                        e.Handled = true;
                    }
                    return;
                }
            }
            Navigate(key);
            // Navigate sets SelectMarkName itself only for list keys, so this line is what stores
            // the "New…" keys and the null or empty ones.
            this.SelectMarkName = key;
            this.NotifyOfPropertyChange(() => this.SelectMarkName);
        }

        /// <summary>
        /// 显示的最终方法
        /// </summary>
        /// <param name="key"></param>
        private void Navigate(string key)
        {
            // A null key leaves the current screen as it is.
            if (key == null)
            {
                return;
            }
            // Keys are matched by substring in the order Enter, Out, Check, Allocate, and the
            // first match wins. For example, "AllOutManager" contains "Out" but not "Enter", so it
            // shows the out list, and "AllocateManager" contains none of the first three, so it
            // reaches the last branch.
            if (key.Contains("Enter"))
            {
                // Only the exact key "NewEnter" opens an empty detail instead of the list. The
                // return skips the list setup, and SelectMarkName is then set by the caller.
                if (key == "NewEnter")
                {
                    ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, null, null);
                    return;
                }
                // The key is stored before the list is shown. ChangeActiveItem overwrites it only
                // when it is empty or "AllManager", so a specific filter key survives the screen
                // switch.
                this.SelectMarkName = key;
                this.ShowScreenInMe(EnterListManagerViewModel);
                var viewmodel = EnterListManagerViewModel;
                // The search text is cleared before the filter key changes, so a search typed
                // earlier does not narrow the newly chosen filter.
                viewmodel.SearchString = null;
                viewmodel.LeftFilterKey = key;
            }
            else if (key.Contains("Out"))
            {
                if (key == "NewOut")
                {
                    ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.New, null, null);
                    return;
                }
                this.SelectMarkName = key;
                this.ShowScreenInMe(OutListManagerViewModel);
                var viewmodel = OutListManagerViewModel;
                viewmodel.SearchString = null;
                viewmodel.LeftFilterKey = key;
            }
            else if (key.Contains("Check"))
            {
                // As in the other branches, only the exact "NewCheck" opens a new detail, and any
                // other key containing "Check" shows the check list with that key as its filter.
                if (key == "NewCheck")
                {
                    ViewManager.ShowDetail<ICheckWarehouseBillDetailViewModel>(DetailViewModelMode.New, null, null);
                    return;
                }
                this.SelectMarkName = key;
                this.ShowScreenInMe(CheckListManagerViewModel);
                var viewmodel = CheckListManagerViewModel;
                viewmodel.SearchString = null;
                viewmodel.LeftFilterKey = key;
            }
            else if (key.Contains("Allocate"))
            {
                if (key == "NewAllocate")
                {
                    ViewManager.ShowDetail<IAllocateBillDetailViewModel>(DetailViewModelMode.New, null, null);
                    return;
                }
                this.SelectMarkName = key;
                // The allocate branch follows the same steps as the others: store the key, show
                // the list, clear the search, then set the filter.
                this.ShowScreenInMe(this.AllocateBillListManagerViewModel);
                var viewmodel = AllocateBillListManagerViewModel;
                viewmodel.SearchString = null;
                viewmodel.LeftFilterKey = key;
            }
        }
    }
}
