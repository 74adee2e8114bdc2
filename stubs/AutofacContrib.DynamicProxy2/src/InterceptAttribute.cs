// Stand-in for AutofacContrib.DynamicProxy2's InterceptAttribute (the library is not served), written from 002's callers.
using System;
using Autofac.Core;

namespace AutofacContrib.DynamicProxy2
{
    /// <summary>
    /// Names the interceptor service that is resolved for a type registered with interception enabled.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public class InterceptAttribute : Attribute
    {
        public InterceptAttribute(Type interceptorServiceType)
        {
            InterceptorService = new TypedService(interceptorServiceType);
        }

        internal Service InterceptorService { get; }
    }
}
