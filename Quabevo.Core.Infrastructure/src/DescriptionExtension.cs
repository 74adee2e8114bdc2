using System;
using System.ComponentModel;
using System.Reflection;

namespace Quabevo.Core.Infrastructure
{
    public static class DescriptionExtension
    {
        /// <summary>
        /// The text of the DescriptionAttribute on an enum value's field, or else on the value's
        /// type; the value's own text when there is none, and an empty string for null.
        /// </summary>
        public static string GetDescription(this object value)
        {
            if (value == null)
                return string.Empty;
            var type = value.GetType();
            MemberInfo member = type;
            if (type.IsEnum)
            {
                var field = type.GetField(Enum.GetName(type, value) ?? string.Empty);
                if (field == null)
                    return value.ToString();
                member = field;
            }
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
