/*
 * Wraps one shared Autofac ContainerBuilder, and the container built from it, behind static
 * helpers for registering and resolving services. Registrations go into the shared builder. The
 * first call to GetContainer, directly or through GetInstance, builds the container once and
 * caches it, so all registrations must come before the first resolve. Almost every call runs
 * through Invoke on the WPF dispatcher, so without a current WPF Application those calls do
 * nothing and resolving returns null or default.
 */
using System;
using System.Reflection;
using Autofac;
using Quabevo.Core.AOP;
using System.Windows.Threading;
using Autofac.Core;

namespace Quabevo.Core.Container
{
    /// <summary>
    /// 类工厂
    /// </summary> 
    public static class ClassFactory
    {
        static ClassFactory()
        {
            // The builder exists as soon as the class is first used, so registrations can be added
            // before any container exists.
            builder = new ContainerBuilder();
        }

        /// <summary>
        /// 创建对象实例
        /// </summary>
        public static Func<string, Type, object, object> Getinstance;

        private static ContainerBuilder builder = null;
        private static IContainer iContainer = null;
        public static ContainerBuilder Builder { get { return builder; } }
        public static IContainer IContainer { get { return iContainer; } }
        /// <summary>
        /// 自定义注入
        /// </summary>
        /// <param name="action"></param>
        public static void CustomRegister(Action<ContainerBuilder> action)
        {
            // Runs the callback directly on the caller's thread rather than through Invoke, so it
            // takes effect even when no WPF Application exists.
            action.Invoke(builder);
        }
        /// <summary>
        /// 获取Container
        /// </summary>
        /// <returns></returns>
        public static IContainer GetContainer()
        {
            // Build runs inside Invoke. If no Application exists, iContainer stays null and null
            // is returned, and every later call tries to build again.
            if (iContainer == null)
            {
                Invoke(() => { iContainer = builder.Build(); });
            }
            return iContainer;



        }
        /// <summary>
        /// 解析接口服务
        /// </summary>
        public static T GetInstance<T>()
        {
            // The empty array makes the overload below take the plain Resolve path.
            return GetInstance<T>(new Parameter[] { });
        }


        /// <summary>
        /// 解析接口服务
        /// </summary>
        public static object GetInstance(Type type)
        {
            return GetInstance(type, new Parameter[] { });
        }

        /// <summary>
        /// 解析接口服务
        /// </summary>
        public static T GetInstance<T>(params Parameter[] parameters)
        {
            T result = default(T);

            Invoke(() =>
            {
                // With zero parameters the plain Resolve overload is used. Otherwise the
                // parameters are passed to Autofac for this one resolve.
                result = parameters.Length == 0 ? GetContainer().Resolve<T>() : GetContainer().Resolve<T>(parameters);
            }
            );

            // Stays default(T), for example null for an interface, when Invoke skipped the action.
            return result;
        }

        /// <summary>
        /// 解析接口服务
        /// </summary>
        public static object GetInstance(Type type, params Parameter[] parameters)
        {
            object resultObj = null;
            Invoke(() =>
            {
                resultObj = parameters.Length == 0 ? GetContainer().Resolve(type) : GetContainer().Resolve(type, parameters);
               
            }
          );
            return resultObj;

        }


        /// <summary>
        /// 自动注册从程序集中继承于<see cref="QuabevoContract"/> 和 <see cref="QuabevoService"/> 和 <typeparamref name="IInterceptor"/>的公共类型和实现类。
        /// </summary>
        public static void RegisterAssemblies(params Assembly[] assemblies)
        {
            Invoke(() => { builder.RegisterAssemblies(true, assemblies); }
          );

        }


        /// <summary>
        /// 单例
        /// </summary>
        public static void RegisterTypeSingleInstance<TLT, T>() where TLT : T
        {
            Invoke(() =>
            {
                // After the container is built, every resolve of T returns the same TLT instance.
                builder.RegisterType<TLT>().As<T>().SingleInstance();
            }
          );

        }

        /// <summary>
        /// 实例
        /// </summary>
        public static void RegisterTypeInstancePerDependency<TLT, T>() where TLT : T
        {
            Invoke(() =>
            {
                // Each resolve of T creates a new TLT.
                builder.RegisterType<TLT>().As<T>().InstancePerDependency();
            }
              );

        }


        /// <summary>
        /// 自动注册从程序集中继承于<see cref="QuabevoContract"/> 和 <see cref="QuabevoService"/> 和 <typeparamref name="IInterceptor"/>的公共类型和实现类。
        /// </summary>
        /// <param name="enabledAOP">是否开启AOP</param>
        public static void RegisterAssemblies(bool enabledAOP, params Assembly[] assemblies)
        {
            Invoke(() =>
            {
                builder.RegisterAssemblies(enabledAOP, assemblies);
            }
                          );

        }

        /// <summary>
        /// 在UI线程中执行
        /// </summary>
        /// <param name="action"></param>
        public static void Invoke(Action action)
        {
                // Returning here skips the action without any error, so the caller cannot tell
                // that nothing ran.
                if (System.Windows.Application.Current == null)
                    return;
             
                // Dispatcher.Invoke blocks until the action has run on the UI thread, and Send
                // runs it ahead of other queued work. Exceptions thrown by the action reach the
                // caller.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, action);
        }
    }
}
