/*
 * Hosts the supplier and customer management screens in one container and switches between list
 * and detail screens as the left navigation tree's selection changes. FilterSelectedItemChanged
 * reads the mark of the selected tree node and clears the view cache. It then asks an open detail
 * screen whether it may be left, and only then calls Navigate. Navigate shows the supplier list,
 * the supplier recycle bin or the customer list, and resets that list's search and filter key.
 * ChangeActiveItem keeps SelectMarkName matched to whichever screen becomes active, so the tree
 * highlight follows navigation that started elsewhere.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Supplier.Views;
using System;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.View.Interface;
using Caliburn.Micro;

namespace Quabevo.View.Supplier.ViewModels
{
    class ContainerSupplierManagerViewModel : BussContainerManagerViewModel, IContainerSupplierManagerViewModel
    {
        #region 构造函数
        /// <summary>
        /// Runs once for the type before its first use. Adding the executing assembly to
        /// Caliburn.Micro's AssemblySource lets its view lookup find views defined here, and the
        /// Contains check keeps the assembly from being added twice.
        /// </summary>
        static ContainerSupplierManagerViewModel()
        {
            //对于写在这里的程序集，可以在XAML中直接调用程序集中的类
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }
        #endregion
        #region 属性
        public override string DisplayName
        {
            get
            {
                // The getter ignores anything passed to the setter: the title always comes from
                // the language resource, and the setter only forwards to the base.
                return LanguageReader.GetValue("SupplierManager");
            }
            set
            {
                base.DisplayName = value;
            }
        }
        /// <summary>
        /// 消息窗口
        /// </summary>
        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                // Falls back to the base panel when no view is attached yet or the attached view
                // is of another type.
                var view = GetView() as ContainerSupplierManagerView;
                if (view != null)
                {
                    return view.MessagePopup;
                }
                return base.MessagePopUpPanel;
            }
        }
        #endregion
        #region 必须继承的方法
        protected override void OnActivate()
        {
            base.OnActivate();
            // Only an empty container gets the supplier list, for example on first activation;
            // reactivation keeps the screen already shown.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(SupplierListManagerViewModel);
            }
        }
        #endregion
        #region 导航相关的属性
        /// <summary>
        /// 供应商列表管理器
        /// </summary>
        public INormalSupplierListManagerViewModel SupplierListManagerViewModel
        {
            get
            {
                // Resolved through ClassFactory on each read rather than kept in a field.
                return ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
            }
        }

        /// <summary>
        /// 客户列表管理器
        /// </summary>
        public ICustomerListManagerViewModel CustomerListManagerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<ICustomerListManagerViewModel>();
            }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // A customer detail or customer list gives the customer list; anything else,
                // including no active item or the recycle list, gives the supplier list.
                if (ActiveItem is ISupplierDetailViewModel)
                {
                    return SupplierListManagerViewModel;
                }
                if (ActiveItem is ICustomerDetailViewModel || ActiveItem is ICustomerListManagerViewModel)
                {
                    return CustomerListManagerViewModel;
                }
                return SupplierListManagerViewModel;
            }
        }
        #endregion
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            // The base call runs first, so ActiveItem already holds newItem when the mark is
            // chosen below.
            base.ChangeActiveItem(newItem, closePrevious);
            if (newItem is IListManagerViewModel)
            {
                // A list screen replaces only an empty or "AllManager" mark. For example, opening
                // the customer list with mark "AllManager" sets "AllCustomerManager", while a mark
                // such as "RecycleSupplierManager" is kept.
                if (SelectMarkName.IsNullOrEmpty()||SelectMarkName=="AllManager")
                {
                    if (newItem is INormalSupplierListManagerViewModel)
                    {
                        SelectMarkName = "AllSupplierManager";
                    }
                    else if (newItem is ICustomerListManagerViewModel)
                    {
                        SelectMarkName = "AllCustomerManager";
                    }
                    else
                    {
                        SelectMarkName = "AllSupplierManager";
                    }
                }
            }
            else if (newItem is IDetailViewModel)
            {
                if (newItem is ISupplierDetailViewModel)
                {
                    SelectMarkName = "AllSupplierManager";
                }
                else if (newItem is ICustomerDetailViewModel)
                {
                    SelectMarkName = "AllCustomerManager";
                }
            }
            // Raised even when the mark did not change, so the tree re-reads it.
            NotifyOfPropertyChange(() => SelectMarkName);
        }
        #region 处理导航TreeView的方法

        /// <summary>
        /// 处理切换左侧导航TreeView的事件。如果当前屏幕为空正常显示，如果不为空，则弹出询问框
        /// 如果弹出了提醒框，必须阻止TreeView的本次的选中。点击取消的时候，也需要恢复之前输选中状态
        /// </summary>
        /// <param name="e"></param>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            string selectMark = string.Empty;
            // No event or no new node gives a null mark, which Navigate ignores.
            if (e == null || e.NewValue == null)
            {
                selectMark = null;
            }
            else if (e.NewValue is TreeViewItem)
            {
                selectMark = (e.NewValue as TreeViewItemEx).SelectMark;
            }
            //清空全部的缓存
            ViewManager.ClearCacheContainer();
            //避免对相同查询重复查询
            if (selectMark == SelectMarkName)
            {
                //当左侧菜单触发时，如果是列表页面则不重复刷新；如果是详细页面，我们让用户选择是否继续
                if (!(ActiveItem is IDetailViewModel))
                {
                    return;
                }
                if ((ActiveItem as IDetailViewModel).DetailViewModelMode != DetailViewModelMode.New)
                {
                    if ((ActiveItem as IDetailViewModel).SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeaveWithClose()))
                    {
                        Navigate(selectMark);
                    }
                    return;
                }
            }
            //如果是详细界面，点击左侧列表，则需要判断是否弹出消息框
            if (ActiveItem != null && ActiveItem is IDetailViewModel)
            {
                // Handled set to true stops the tree from keeping the new selection when the
                // detail screen refuses to close.
                if (!(ActiveItem as IDetailViewModel).SaftyGetProperty<bool, IDetailViewModel>(containerViewModel => containerViewModel.CanLeaveWithClose()))
                {
                    if (e != null)
                    {
                        e.Handled = true;//如果点击了取消，则阻止TreeView切换选中
                    }
                    return;
                }
            }
            //如果点击了导航菜单，则刷新页面
            Navigate(selectMark);
            // A null mark reaches this point only after the detail check passes. It then clears
            // SelectMarkName without changing the screen.
            SelectMarkName = selectMark;
            NotifyOfPropertyChange(() => SelectMarkName);
        }


        #endregion
        #region 导航TreeView的方法
        /// <summary>
        /// 根据左侧筛选导航的KEY值导航到页面
        /// </summary>
        /// <param name="key"></param>
        private void Navigate(string key)
        {
            if (key == null)
            {
                return;
            }
            // The exact recycle key must be tested before the Contains checks, because
            // "RecycleSupplierManager" also contains "Supplier" and would otherwise open the
            // normal list.
            if (key == "RecycleSupplierManager")
            {
                // The recycle bin of suppliers, as the older container showed it beside the list.
                SelectMarkName = key;
                ShowScreenInMe(ClassFactory.GetInstance<IRecycleSupplierListManagerViewModel>());
            }
            else if (key.Contains("Supplier"))
            {
                SelectMarkName = key;
                ShowScreenInMe(SupplierListManagerViewModel);
                var supplierListManagerViewModel1 = SupplierListManagerViewModel;
                // The search is cleared before the filter key is set. Only "AllSupplierManager"
                // also resets the collection filter; other supplier keys just set LeftFilterKey.
                supplierListManagerViewModel1.SearchString = null;
                switch (key)
                {
                    case "AllSupplierManager":
                        SupplierListManagerViewModel.InfoCollectionViewFilter(null);
                        break;
                }
                supplierListManagerViewModel1.LeftFilterKey = key;
            }
            else if (key.Contains("Customer"))
            {
                SelectMarkName = key;
                ShowScreenInMe(CustomerListManagerViewModel);
                var customerListManagerViewModel1 = CustomerListManagerViewModel;
                // Same as the supplier branch: only "AllCustomerManager" resets the collection
                // filter before LeftFilterKey is set.
                customerListManagerViewModel1.SearchString = null;
                switch (key)
                {
                    case "AllCustomerManager":
                        CustomerListManagerViewModel.InfoCollectionViewFilter(null);
                        break;
                }
                customerListManagerViewModel1.LeftFilterKey = key;
            }
        }
        #endregion
    }
}
