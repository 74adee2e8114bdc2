// Stand-in for AutofacContrib.DynamicProxy2's RegistrationExtensions (the library is not served), written from 002's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Features.Scanning;
using Castle.DynamicProxy;

namespace AutofacContrib.DynamicProxy2
{
    /// <summary>
    /// Turns scanned registrations into Castle proxies whose interceptors are the [Intercept] services of the type.
    /// </summary>
    public static class RegistrationExtensions
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        /// <summary>
        /// Each scanned type is replaced by a generated subclass; its virtual members are intercepted.
        /// </summary>
        public static IRegistrationBuilder<TLimit, ScanningActivatorData, TStyle> EnableClassInterceptors<TLimit, TStyle>(
            this IRegistrationBuilder<TLimit, ScanningActivatorData, TStyle> registration)
        {
            registration.ActivatorData.ConfigurationActions.Add((type, rb) =>
            {
                var services = InterceptorServices(type).ToArray();
                rb.ActivatorData.ImplementationType = Generator.ProxyBuilder.CreateClassProxyType(type, Type.EmptyTypes, ProxyGenerationOptions.Default);
                // The proxy's constructors take the interceptors first, then the base constructor's arguments.
                rb.OnPreparing(e => e.Parameters = new Parameter[] { new PositionalParameter(0, Resolve(e.Context, services)) }.Concat(e.Parameters).ToArray());
            });
            return registration;
        }

        /// <summary>
        /// Each activated instance is wrapped in a proxy of its public interfaces; only interface services can take it.
        /// </summary>
        public static IRegistrationBuilder<TLimit, TActivatorData, TStyle> EnableInterfaceInterceptors<TLimit, TActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration)
        {
            registration.OnActivating(e =>
            {
                var type = e.Instance.GetType();
                var interfaces = type.GetInterfaces().Where(ProxyUtil.IsAccessible).ToArray();
                if (interfaces.Length == 0)
                    return;
                if (e.Component.Services.OfType<IServiceWithType>().Any(s => !s.ServiceType.IsInterface))
                    throw new InvalidOperationException($"Interface interception of {type} is registered for a service that is not an interface.");
                var services = InterceptorServices(type).Concat(interfaces.SelectMany(InterceptorServices)).Distinct();
                e.ReplaceInstance(Generator.CreateInterfaceProxyWithTarget(interfaces[0], interfaces.Skip(1).ToArray(), e.Instance, Resolve(e.Context, services)));
            });
            return registration;
        }

        private static IEnumerable<Service> InterceptorServices(Type type)
        {
            return type.GetCustomAttributes(typeof(InterceptAttribute), true).Cast<InterceptAttribute>().Select(a => a.InterceptorService);
        }

        private static IInterceptor[] Resolve(IComponentContext context, IEnumerable<Service> services)
        {
            return services.Select(s => (IInterceptor)context.ResolveService(s)).ToArray();
        }
    }
}
