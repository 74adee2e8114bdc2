/*
 * Registers the product module's repository and view models with an Autofac container builder,
 * then adds this assembly to Caliburn.Micro's assembly source. The repository and the normal,
 * recycle and container list managers are single instances that every resolve shares. The detail,
 * category and selection view models are created anew on each resolve.
 */
using System.Reflection;
using Quabevo.Core.ViewModelComponent.Components;
using Quabevo.Module.Interface.Product;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Product.Repositories;
using Quabevo.Module.Product.ViewModels;
using Autofac;
using Caliburn.Micro;

namespace Quabevo.Module.Product
{
    public class ProductComponentModule : BaseComponentModule, IProductComponentModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<ProductRepository>().As<IProductRepository>().SingleInstance();

            builder.RegisterType<ProductDetailViewModel>().As<IProductDetailViewModel>().InstancePerDependency();
            builder.RegisterType<ReadProductDetailViewModel>().As<IReadProductDetailViewModel>().InstancePerDependency();
            builder.RegisterType<OnlyReadProductDetailViewModel>().As<IOnlyReadProductDetailViewModel>().InstancePerDependency();

            builder.RegisterType<ProdCategoryDetailViewModel>().As<IProdCategoryDetailViewModel>().InstancePerDependency();
            builder.RegisterType<NormalProductListManagerViewModel>().As<INormalProductListManagerViewModel>().SingleInstance();
            builder.RegisterType<RecycleProductListManagerViewModel>().As<IRecycleProductListManagerViewModel>().SingleInstance();
            builder.RegisterType<ContainerProductManagerViewModel>().As<IContainerProductManagerViewModel>().SingleInstance();
            builder.RegisterType<ProdCategorySelectionViewModel>().As<IProdCategorySelectionViewModel>().InstancePerDependency();
            // AsImplementedInterfaces registers these two types under every interface they
            // implement, not under one named interface.
            builder.RegisterType<ProductSelectionListManagerViewModel>().AsImplementedInterfaces().InstancePerDependency();
            builder.RegisterType<ProductMultiSelectionListManagerViewModel>().AsImplementedInterfaces().InstancePerDependency();


            var assembly = Assembly.GetExecutingAssembly();
            // The Contains check stops the assembly from being added twice if Load runs more than
            // once. Caliburn.Micro searches AssemblySource when it looks for the views of view
            // models.
            if (!AssemblySource.Instance.Contains(assembly))
            {
                AssemblySource.Instance.Add(assembly);
            }
        }
    }
}
