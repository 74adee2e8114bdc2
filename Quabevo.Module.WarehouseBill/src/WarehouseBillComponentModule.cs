/*
 * Registers the warehouse-bill repository and view models with the Autofac builder, then adds this
 * assembly to Caliburn.Micro's AssemblySource so that views for these view models can be found.
 * The list managers, the container view model and the repository are single instances shared by
 * every resolution. Detail view models are created anew for each resolution, so each opened detail
 * screen has its own state.
 */
using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Module.Interface.WarehouseBill;
using Autofac;
using Autofac.Core;
using Caliburn.Micro;

namespace Quabevo.Module.WarehouseBill
{
    public class WarehouseBillComponentModule : BaseComponentModule, IWarehouseBillComponentModule
    {
        #region IModule Members

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // SingleInstance means one repository object is shared by every component that
            // receives IWarehouseBillRepository.
            builder.RegisterType<Repositories.WarehouseBillRepository>().As<Interface.WarehouseBill.Repositories.IWarehouseBillRepository>().SingleInstance();

            //容器

            builder.RegisterType<ViewModels.ContainerWarehouseBillManagerViewModel>().As<Interface.WarehouseBill.ViewModels.IContainerWarehouseBillManagerViewModel>().SingleInstance();

            //单据仓库相关

            builder.RegisterType<ViewModels.WarehouseInfoDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IWarehouseInfoDetailViewModel>().InstancePerDependency();

            // This singleton is the instance the outbound bill list manager resolves to push stock
            // changes and notifications into.
            builder.RegisterType<ViewModels.WarehouseInfoListManagerViewModel>().As<Interface.WarehouseBill.ViewModels.IWarehouseInfoListManagerViewModel>().SingleInstance();

            //采购入库单相关

            builder.RegisterType<ViewModels.EnterWarehouseBillDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IEnterWarehouseBillDetailViewModel>().InstancePerDependency();

            // Per-dependency registration gives each opened read or edit screen a fresh instance,
            // so state from one bill's screen is not carried into another.
            builder.RegisterType<ViewModels.ReadEnterWarehouseBillDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IReadEnterWarehouseBillDetailViewModel>().InstancePerDependency();

            builder.RegisterType<ViewModels.OnlyReadEnterWarehouseBillDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IOnlyReadEnterWarehouseBillDetailViewModel>().InstancePerDependency();

            builder.RegisterType<ViewModels.EnterWarehouseBillListManagerViewModel>().As<Interface.WarehouseBill.ViewModels.IEnterWarehouseBillListManagerViewModel>().SingleInstance();

            //采购出库单相关

            builder.RegisterType<ViewModels.OutWarehouseBillDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IOutWarehouseBillDetailViewModel>().InstancePerDependency();

            builder.RegisterType<ViewModels.ReadOutWarehouseBillDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IReadOutWarehouseBillDetailViewModel>().InstancePerDependency();

            builder.RegisterType<ViewModels.OnlyReadOutWarehouseBillDetailViewModel>().As<Interface.WarehouseBill.ViewModels.IOnlyReadOutWarehouseBillDetailViewModel>().InstancePerDependency();

            builder.RegisterType<ViewModels.OutWarehouseBillListManagerViewModel>().As<Interface.WarehouseBill.ViewModels.IOutWarehouseBillListManagerViewModel>().SingleInstance();

            System.Reflection.Assembly thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The Contains check keeps the assembly from being added twice if Load runs more than
            // once.
            if (!AssemblySource.Instance.Contains(thisAssembly))
            {
                AssemblySource.Instance.Add(thisAssembly);
            }
        }

        #endregion
    }
}
