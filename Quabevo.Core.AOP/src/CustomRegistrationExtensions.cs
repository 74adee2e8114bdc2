/*
 * Autofac registration helper that registers every type in the given assemblies as itself and as
 * its interfaces. When AOP is enabled, it also registers the interceptor types. It then registers
 * types carrying the marker attributes again, with interface or class interception turned on. For
 * the same service, Autofac uses the last registration by default, so the intercepted
 * registrations take precedence.
 */
using Autofac;
using Autofac.Core;
using AutofacContrib.DynamicProxy2;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Quabevo.Core.AOP
{
    public static class CustomRegistrationExtensions
    {
        /// <summary>
        /// 自动创建代理对象
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="enabledAOP">是否开启AOP</param>
        /// <param name="assemblies"></param>
        public static void RegisterAssemblies(this ContainerBuilder builder, bool enabledAOP, params Assembly[] assemblies)
        {
            builder.RegisterAssemblyTypes(assemblies).AsSelf().AsImplementedInterfaces();//注入所有类
            if (enabledAOP)
            {
                //构造拦截器
                builder.RegisterType<AOPBaseAttribute>();
                builder.RegisterType<AOPInterfaceAttribute>();//拦截器类
                builder.RegisterType<AOPClassAttribute>();

                // The match is by full interface name, so any type implementing Castle's
                // IInterceptor becomes resolvable.
                builder.RegisterAssemblyTypes(assemblies).Where(p => p.GetInterface("Castle.DynamicProxy.IInterceptor") != null).AsSelf().AsImplementedInterfaces();//注入所有拦截器类
                
                //构造使用拦截器的进入接口或类
                builder.RegisterAssemblyTypes(assemblies).Where(p => p.GetCustomAttributes(typeof(AOPInterfaceAttribute), true).Length > 0).AsImplementedInterfaces().EnableInterfaceInterceptors();
                // Class proxies can intercept only virtual members, and the inherited attribute
                // search also picks up subclasses of marked types.
                builder.RegisterAssemblyTypes(assemblies).Where(p => p.GetCustomAttributes(typeof(AOPClassAttribute), true).Length > 0).AsSelf().AsImplementedInterfaces().EnableClassInterceptors();
            }
        }

    }
}
