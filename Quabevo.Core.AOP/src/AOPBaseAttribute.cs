/*
 * Castle interceptor that Autofac attaches to types marked with it. For each call, it gathers the
 * hook objects supplied by method-level attributes and runs their before-handlers. It then times
 * the target call and writes the method name and elapsed milliseconds to the console. Finally it
 * runs the hooks' after-handlers in the same order.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Castle.DynamicProxy;
using AutofacContrib.DynamicProxy2;

namespace Quabevo.Core.AOP
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class AOPBaseAttribute : InterceptAttribute, IInterceptor
    {
        /// <summary>
        /// Every subclass also passes this base type, so the container resolves the same
        /// AOPBaseAttribute registration as the interceptor.
        /// </summary>
        public AOPBaseAttribute()
            : base(typeof(AOPBaseAttribute))
        {
        }

        public virtual void Intercept(IInvocation invocation)
        {
            // MethodInvocationTarget is the implementing method when there is a target, so
            // attributes on the implementation count; otherwise the proxied method is used.
            var targetMethod = invocation.MethodInvocationTarget ?? invocation.Method;
            // Attributes on the interface method and the implementation method are merged, so an
            // attribute placed on both yields two hooks that both run.
            IAOPInvoke[] AOPInvokes = invocation.Method.GetCustomAttributes(true).Concat(targetMethod == invocation.Method ? new object[0] : targetMethod.GetCustomAttributes(true)).Where(p => p.GetType().IsSubclassOf(typeof(AOPMethodAttribute))).Cast<AOPMethodAttribute>().Select(p => p.GetAOPInvoke()).ToArray();
            foreach (var Invoke in AOPInvokes)
            {
                Invoke.GetHashCode();
                Invoke.OnActionExecuting(invocation);
            }
            {//执行要拦截的操作
                Stopwatch sw = new Stopwatch();
                sw.Start();
                Console.WriteLine(invocation.Proxy.ToString() + ":" + invocation.Method.Name);
                try
                {
                    invocation.Proceed();//执行目标方法
                }
                catch (Exception ex)
                {
                    throw;
                }
                sw.Stop();
                Console.WriteLine(sw.ElapsedMilliseconds + "ms");
            }
            // These after-handlers run only if Proceed returned normally, because an exception
            // leaves the method before this loop.
            foreach (var Invoke in AOPInvokes)
            {
                Invoke.GetHashCode();
                Invoke.OnActionExecuted(invocation);
            }
        }
    }
}
