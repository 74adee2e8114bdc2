/*
 * Registers the relevant-bill view model with Autofac and adds this assembly to Caliburn.Micro's
 * assembly source so its views can be located.
 */
using System.Reflection;
using Quabevo.Module.Bill.Base.ViewModels;
using Quabevo.Module.Interface.BaseBill;
using Quabevo.Module.Interface.BaseBill.ViewModels;
using Quabevo.Core.ViewModelComponent.Components;
using Autofac;
using Caliburn.Micro;

namespace Quabevo.Module.Bill.Base
{
	public class BaseBillComponentModule : BaseComponentModule, IBaseBillComponentModule
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);
			// Each resolve yields a new view model.
			builder.RegisterType<RelevantBillViewModel>().As<IRelevantBillViewModel>().InstancePerDependency();

			var mux = Assembly.GetExecutingAssembly();
			var source = AssemblySource.Instance;
			// Skipping when present avoids adding the assembly twice.
			if (!source.Contains(mux))
			{
				source.Add(mux);
			}
		}
	}
}
