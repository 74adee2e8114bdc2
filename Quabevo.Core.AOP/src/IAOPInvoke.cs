/*
 * Hooks a method attribute supplies, run before and after interception.
 */
using Castle.DynamicProxy;

namespace Quabevo.Core.AOP
{
    public interface IAOPInvoke
    {
        void OnActionExecuting(IInvocation Invocation);

        void OnActionExecuted(IInvocation Invocation);
    }
}
