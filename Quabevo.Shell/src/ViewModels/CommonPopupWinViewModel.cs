/*
 * Hosts a popup window that keeps a collection of screens with one active at a time. Any activated
 * screen that is also a container manager is recorded as ChildContainerViewModel, which raises
 * change notification. When a deactivation leaves the conductor with no children, the popup closes
 * itself.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
using System;
using System.Linq;
using System.Windows;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    ///通用聚合界面种类实现
    /// </summary>
    public class CommonPopupWinViewModel : Conductor<IScreenViewModel>.Collection.OneActive, ICommonPopupWinViewModel
    {
        /// <summary>
        /// Backing field for ChildContainerViewModel. It is only replaced by the property setter,
        /// so every change raises a notification.
        /// </summary>
        private IContainerManagerViewModel _ChildContainerViewModel;

        /// <summary>
        /// 窗口View
        /// </summary>
        public Window SelfView
        {
            get;
            private set;
        }

        /// <summary>
        /// 列表内容容器 Screen
        /// </summary>
        public IContainerManagerViewModel ContainerViewModel
        {
            set;
            get;
        }

        /// <summary>
        /// 详细内容容器 Screen
        /// </summary>
        public IContainerManagerViewModel ChildContainerViewModel
        {
            get { return _ChildContainerViewModel; }
            set
            {
                _ChildContainerViewModel = value;
                NotifyOfPropertyChange(() => ChildContainerViewModel);
            }
        }

        /// <summary>
        /// EnsureItem runs here before the base activation, so a container manager is already
        /// published as ChildContainerViewModel when the base conductor activates it.
        /// </summary>
        public override void ActivateItem(IScreenViewModel item)
        {
            base.ActivateItem(this.EnsureItem(item));
        }

        public override void DeactivateItem(IScreenViewModel item, bool close)
        {
            base.DeactivateItem(item, close);

            // With no children left, the popup is empty, so the window asks to close. Removing
            // only some children keeps it open.
            if (!this.GetChildren().Any())
            {
                TryClose();
            }
        }

        /// <summary>
        /// Only delegates to the base close check.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
        }

        protected override IScreenViewModel EnsureItem(IScreenViewModel newItem)
        {
            // Items that are not container managers pass through unchanged, and the previously
            // recorded ChildContainerViewModel stays in place.
            var vm = newItem as IContainerManagerViewModel;
            if (vm != null)
            {
                ChildContainerViewModel = vm;
            }

            return base.EnsureItem(newItem);
        }
    }
}
