/*
 * Marks a property or field with a display name that the constructor sets once and Name returns; a
 * member takes at most one, and subclasses inherit it.
 */
using System;

namespace Quabevo.Core.Common.Attributes
{
    /// <summary>
    /// 属性的显示名称（中文标签）。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class LabelizedNameAttribute : Attribute
    {
        public LabelizedNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
