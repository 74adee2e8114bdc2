/*
 * Shows one customer read-only and can hand off to an editable detail screen. InitRead picks the
 * list whose InfoCollectionView the detail shares: the customer list manager when given a
 * CustomerInfo, otherwise the container's active list. It remembers the argument so that
 * RetryLoadData can repeat the same setup, and then runs the base load. Modify opens an editor as
 * a child item, and each change of child toggles the slide-out panel.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface;
using Quabevo.Core.Container;
using Quabevo.View.Interface;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Module.Bill.Base.ViewModels;
using Quabevo.Module.Bill.Base.Views;
using System.Security.Permissions;
using System.Security;
using Quabevo.View.Customer.Views;
using Quabevo.View.Base.Specific;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.View.Customer.ViewModels
{
    class ReadCustomerDetailViewModel : CustomerDetailViewModel, IReadCustomerDetailViewModel
    {
        /// <summary>
        /// List manager whose collection view this detail borrows. It is null when the container's
        /// active item is not a list manager, and in that case InfoCollectionView is left
        /// unchanged.
        /// </summary>
        private IListManagerViewModel _containerActiveItem;
        /// <summary>
        /// Argument of the last InitRead call, which RetryLoadData replays.
        /// </summary>
        private object _obj;
        private string _selectedAuthoritySettingText;

        public string SelectedAuthoritySettingText
        {
            get
            {
                return _selectedAuthoritySettingText;
            }
            set
            {
                _selectedAuthoritySettingText = value;
                NotifyOfPropertyChange(() => SelectedAuthoritySettingText);
            }
        }

        /// <summary>
        /// 客户详细信息读取用
        /// </summary>
        public ReadCustomerDetailViewModel()
        {
            // Set in the constructor so the mode is already in place before any InitRead call.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        public override void InitRead(object obj)
        {
            _obj = obj;

            if (obj is CustomerInfo)
            {
                _containerActiveItem = ClassFactory.GetInstance<ICustomerListManagerViewModel>();
            }
            else
            {
                _containerActiveItem = ContainerViewModel.GetActiveItem() as IListManagerViewModel;
            }

            if (_containerActiveItem != null)
            {
                // The shared view is assigned before base.InitRead runs.
                InfoCollectionView = _containerActiveItem.InfoCollectionView;
            }
            base.InitRead(obj);
        }

        public override void RetryLoadData()
        {
            base.RetryLoadData();
            // The base retry runs first, then the stored argument goes through the same list
            // selection again.
            InitRead(_obj);
        }

        /// <summary>
        /// 修改按钮
        /// </summary>
        [Authority(Module = ModuleAuthority.Customer)]
        [SkipWhenContentExists]
        public override void Modify()
        {
            // Creates a new editor from ClassFactory in Modify mode. It is given CurrentInfo and a
            // callback that calls NotifyCurrentChanged, then activated as this screen's child.
            ICustomerDetailViewModel editCustomerDetailViewModel = ClassFactory.GetInstance<ICustomerDetailViewModel>();
            editCustomerDetailViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
            editCustomerDetailViewModel.Init(CurrentInfo, x => NotifyCurrentChanged());
            ActivateItem(editCustomerDetailViewModel);
        }

        public override ContentControl ActiveItemControl
        {
            get
            {
                ReadCustomerDetailView customerDetailView = GetView(null) as ReadCustomerDetailView;
                // Null when GetView returns nothing or a view that is not a
                // ReadCustomerDetailView.
                return customerDetailView != null ? customerDetailView.ActiveItem : null;
            }
        }

        #region 展开/收缩详细窗体相关.

        /// <summary>
        /// 选择当前.
        /// </summary>
        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // Each child change flips the panel with argument 500: a closed panel expands and an
            // open one collapses.
            if (!_isSliderOpen)
            {
                BeginExpandAnimation(500);
            }
            else
            {
                BeginCollapseAnimation(500);
            }
        }

        #endregion
    }
}
