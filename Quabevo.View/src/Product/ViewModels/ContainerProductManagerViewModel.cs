using System.Reflection;
using System.Windows;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Caliburn.Micro;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// 商品管理容器：普通商品列表与回收站
    /// </summary>
    internal class ContainerProductManagerViewModel : BussContainerManagerViewModel, IContainerProductManagerViewModel
    {
        static ContainerProductManagerViewModel()
        {
            // Registers this assembly with Caliburn.Micro so views in it can be located for its
            // view models; the Contains check keeps it from being added twice.
            Assembly assembly = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }

        /// <summary>
        /// 普通商品列表管理器
        /// </summary>
        public INormalProductListManagerViewModel NormalProductListManagerViewModel
        {
            get { return ClassFactory.GetInstance<INormalProductListManagerViewModel>(); }
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get
            {
                // The recycle bin list, when shown, maps to itself; anything else, including a
                // product detail or nothing active, maps to the normal product list.
                if (ActiveItem is IRecycleProductListManagerViewModel)
                {
                    return (IRecycleProductListManagerViewModel)ActiveItem;
                }
                return NormalProductListManagerViewModel;
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // On first activation the normal product list is the default page. Reactivation keeps
            // whatever page was already active.
            if (ActiveItem == null)
            {
                ViewManager.ShowList(NormalProductListManagerViewModel);
            }
        }

        /// <summary>
        /// The left tree: a category lists its products, "AllProduct" all of them, "RecycleProduct" the recycle bin,
        /// "ProdCombination" the product sets.
        /// </summary>
        public void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null)
        {
            if (e == null || e.NewValue == null)
                return;
            var normal = NormalProductListManagerViewModel as NormalProductListManagerViewModel;
            var category = e.NewValue as ProdCategoryInfo;
            var mark = e.NewValue is TreeViewItemEx ? ((TreeViewItemEx)e.NewValue).SelectMark : null;
            if (mark == "RecycleProduct")
            {
                ShowScreenInMe(ClassFactory.GetInstance<IRecycleProductListManagerViewModel>());
                return;
            }
            if (mark == "ProdCombination")
            {
                ShowScreenInMe(ClassFactory.GetInstance<Interface.Authority.IProdCombinationInfoListManagerViewModel>());
                return;
            }
            ShowScreenInMe(NormalProductListManagerViewModel);
            if (normal != null && (category != null || mark == "AllProduct"))
                normal.MarkPreviewCategoryInfo(category);
        }
    }
}
