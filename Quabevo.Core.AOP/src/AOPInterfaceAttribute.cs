/*
 * Marker that selects a type for interface-proxy interception during registration.
 */
using Castle.DynamicProxy;

namespace Quabevo.Core.AOP
{
    public class AOPInterfaceAttribute: AOPBaseAttribute
    {
        public AOPInterfaceAttribute()
        {
        }
    }
}
