/*
 * A bill container manager for the shell. It registers its own assembly with Caliburn's
 * AssemblySource, prefers the popup panel of its own view, and tells each activated screen that
 * this object is its container.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Shell.Views;
using Caliburn.Micro;
using System.Reflection;

namespace Quabevo.Shell.ViewModels
{
    internal class ContainerCommonManagerViewModel : BussContainerManagerViewModel
                                                      , IContainerCommonManagerViewModel
    {
        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                // Before a view is attached, or when the view is of another type, the base class
                // panel is used.
                var view = GetView() as ContainerCommonManagerView;
                return view != null ? view.MessagePopup : base.MessagePopUpPanel;
            }
        }

        /// <summary>
        /// Runs once per application domain before the type is first used. The Contains check keeps
        /// the assembly from being added twice.
        /// </summary>
        static ContainerCommonManagerViewModel()
        {
            // 指定Assembly到 AssemblySource（当自动查找不会的时候）
            // 当new assembly的过程类无法正常被framework获取时fallback操作
            var assInExecuting = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(assInExecuting))
            {
                AssemblySource.Instance.Add(assInExecuting);
            }
        }

        public override void ActivateItem(IScreenViewModel item)
        {
            base.ActivateItem(item);

            // ContainerViewModel is assigned only after base activation, so the item's activation
            // hooks still see its previous container.
            item.ContainerViewModel = this;
        }
    }
}
