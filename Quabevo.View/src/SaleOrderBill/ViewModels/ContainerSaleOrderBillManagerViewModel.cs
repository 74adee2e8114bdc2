/*
 * Container screen for the sale order module. Its static constructor runs once and adds this
 * assembly to Caliburn.Micro's AssemblySource so views here can be located; a second add is
 * skipped if the assembly is already there. It also resolves one list view model that every
 * instance shares. On activation it checks a permission attribute and shows the list when no item
 * is active.
 */
using System.Linq;
using System.Reflection;
using Quabevo.Core.Container;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.SaleOrderBill;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    internal class ContainerSaleOrderBillManagerViewModel : BussContainerManagerViewModel, IContainerSaleOrderBillManagerViewModel
    {
        private static readonly ISaleOrderBillListManagerViewModel NormalViewModel;

        static ContainerSaleOrderBillManagerViewModel()
        {
            //注册程序集
            var asm = Assembly.GetExecutingAssembly();
            if (!AssemblySource.Instance.Contains(asm))
            {
                AssemblySource.Instance.Add(asm);
            }

            NormalViewModel = ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>();
        }

        public override IListManagerViewModel ListManagerViewModel
        {
            get { return NormalViewModel; }
        }

        protected override void OnActivate()
        {
            var attribute = new CheckWebCustomPropAttribute();
            if (!attribute.Execute())
            {
                // A failed check requests closing, but execution still continues into
                // base.OnActivate below.
                TryClose(true);
            }

            base.OnActivate();
            // The list is shown only on the first activation, or whenever nothing is active.
            if (this.ActiveItem == null)
            {
                ViewManager.ShowList(ListManagerViewModel);
                this.NotifyOfPropertyChange(() => ListManagerViewModel);
            }
        }

        protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
        {
            base.ChangeActiveItem(newItem, closePrevious);
            // Opening any detail screen switches SelectMarkName to "AllManager".
            if (newItem is IDetailViewModel)
            {
                SelectMarkName = "AllManager";
            }
        }
    }
}
