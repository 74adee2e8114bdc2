/*
 * Converts any object to T without throwing. It tries a direct cast, then string formatting, then
 * the type's TypeDescriptor converter, and last Convert.ChangeType. Null, DBNull and any failed
 * conversion all return the fallback.
 */
using System;
using System.ComponentModel;

namespace Quabevo.Core.Infrastructure.Extensions
{
    /// <summary>
    /// 类型安全转换
    /// </summary>
    public static class TypeUtilities
    {
        /// <summary>
        /// 安全转换，失败时返回该类型的默认值
        /// </summary>
        public static T SafelyConvert<T>(object value)
        {
            return SafelyConvert(value, default(T));
        }

        /// <summary>
        /// 安全转换，null、DBNull或无法转换时返回fallbackValue
        /// </summary>
        public static T SafelyConvert<T>(object value, T fallbackValue)
        {
            if (value == null || value is DBNull) return fallbackValue;
            if (value is T) return (T)value;
            try
            {
                // Unwraps Nullable types: with T = int?, the value "42" goes through Int32's
                // converter, and the boxed int then unboxes into int?.
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(string)) return (T)(object)value.ToString();
                var converter = TypeDescriptor.GetConverter(type);
                // Number converters accept strings, so "12" becomes 12 here. A double source skips
                // this branch.
                if (converter.CanConvertFrom(value.GetType()))
                    return (T)converter.ConvertFrom(value);
                // Handles numeric conversions such as double 3.7 to int, which ChangeType rounds
                // to 4.
                return (T)Convert.ChangeType(value, type);
            }
            catch (Exception)
            {
                // A failed conversion, such as "abc" to int, returns fallbackValue instead of
                // throwing.
                return fallbackValue;
            }
        }
    }
}
