/*
 * Marker that selects a type for class-proxy interception during registration.
 */
using Castle.DynamicProxy;

namespace Quabevo.Core.AOP
{
    public class AOPClassAttribute : AOPBaseAttribute
    {
        public AOPClassAttribute()
        {
        }
    }
}
