using System;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// Marks an action method that changes the stored data (an import, or its preview).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ModifyDataAttribute : Attribute
    {
    }
}
