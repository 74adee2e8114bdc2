using System;

namespace Quabevo.Core.AOP
{
    /// <summary>
    /// Marks a service class whose writes run in a transaction; the class opens its own
    /// UnitOfWork for them, and no registration or interceptor reads this mark.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionInceptionApplyAttribute : Attribute
    {
        public TransactionInceptionApplyAttribute()
        {
        }
    }
}
