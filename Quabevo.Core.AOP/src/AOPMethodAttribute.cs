/*
 * Base for method attributes supplying hooks the interceptor runs around calls.
 */
using System;
using Castle.DynamicProxy;

namespace Quabevo.Core.AOP
{
    [AttributeUsage(AttributeTargets.Method)]
    public abstract class AOPMethodAttribute : Attribute
    {
        public abstract IAOPInvoke GetAOPInvoke();
    }
}
