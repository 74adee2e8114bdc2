/*
 * Wires the quote-bill module into the Autofac container and into Caliburn.Micro's view lookup.
 * Load first runs the base registrations. It then maps the repository, list and container view
 * models to their interfaces as shared single instances, while the detail, read-only detail and
 * selection view models get a fresh instance on each resolution. Last, it adds the executing
 * assembly to AssemblySource so Caliburn.Micro can find this module's views.
 */
using System.Reflection;

using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.QuoteBill;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.QuoteBill.Repositories;
using Quabevo.Module.QuoteBill.ViewModels;

using Autofac;

using Caliburn.Micro;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.QuoteBill.Specific;

namespace Quabevo.Module.QuoteBill
{
    /// <summary>
    /// 报价单业务模块组件
    /// </summary>
    public class QuoteBillComponentModule :BaseComponentModule,IQuoteBillComponentModule
    {
        /// <summary>
        /// 加载模块业务组件中相关的类型的实例化
        /// </summary>
        /// <param name="builder"></param>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            //在启动过程中注册Quotebill的数据仓储并创建单实例
            builder.RegisterType<QuoteBillRepository>().As<IQuoteBillRepository>().SingleInstance();
            //在启动过程中注册Quotebill的业务集合的数据视图模型并创建单实例
            builder.RegisterType<QuoteBillListManagerViewModel>().As<IQuoteBillListManagerViewModel>().SingleInstance();
            //在启动过程中注册Quotebill业务容器视图的视图模型并创建单实例
            builder.RegisterType<ContainerQuoteBillManagerViewModel>().As<IContainerQuoteBillManagerViewModel>().SingleInstance();

            //报价单详情视图模型进行实例化 new QuoteBillDetailViewModel();
            builder.RegisterType<QuoteBillDetailViewModel>().As<IQuoteBillDetailViewModel>().InstancePerDependency();
            // Per-dependency means each resolution builds a new instance, so two open detail
            // dialogs never share one view model.
            builder.RegisterType<ReadQuoteBillDetailViewModel>().As<IReadQuoteBillDetailViewModel>().InstancePerDependency();
            builder.RegisterType<OnlyReadQuoteBillDetailViewModel>().As<IOnlyReadQuoteBillDetailViewModel>().InstancePerDependency();
            
            builder.RegisterType<QuoteBillSelectionListManagerViewModel>().As<IQuoteBillSelectionListManagerViewModel>().InstancePerDependency();

            //在启动过程中注册模块程序集
            var assembly = Assembly.GetExecutingAssembly();
            // The Contains check skips the add when the assembly is already listed, so
            // AssemblySource holds it once.
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }
    }
}
