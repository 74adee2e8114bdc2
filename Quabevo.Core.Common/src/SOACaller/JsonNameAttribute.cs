/*
 * Attribute holding one property name, set by its constructor and read-only to other code.
 */
namespace Quabevo.Core.Common.SOACaller
{
    using System;

    public class JsonNameAttribute : Attribute
    {
        public string PropertyName { get; private set; }
        public JsonNameAttribute(string propertyName)
            : base()
        {
            this.PropertyName = propertyName;
        }
    }
}
