using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Core.Infrastructure.Extensions
{
    public static class CommonExtension
    {
        /// <summary>
        /// 将int型转换成boolean型数组
        /// </summary>
        /// <param name="integer"></param>
        /// <returns></returns>
        public static Boolean[] ToBooleanArray(this Int32 integer)
        {
            // Index 0 is the least significant bit, with no leading zeros, e.g. 6 gives "110" =
            // {false,true,true}. A negative value yields all 32 bits, sign bit last.
            var chars = Convert.ToString(integer, 2).ToCharArray();
            var array = new Boolean[chars.Length];
            for (int i = 0; i < chars.Length; i++)
            {
                array[i] = chars[chars.Length - 1 - i] == '1';
            }
            return array;
        }

        /// <summary>
        /// As in the overload above, index 0 is the least significant bit, and the array is padded
        /// or cut to length, e.g. 5 with length 4 gives {true,false,true,false}.
        /// </summary>
        public static Boolean[] ToBooleanArray(this Int32 integer, Int32 length)
        {
            var chars = Convert.ToString(integer, 2).ToCharArray();
            var array = new Boolean[length];
            for (int i = chars.Length - 1, j = 0; j < length; i--, j++)
            {
                // The j < chars.Length test stops reads past the binary digits; once it fails, i
                // is negative and is never used as an index.
                array[j] = j < chars.Length && chars[i] == '1';
            }
            return array;
        }

        /// <summary>
        /// 将boolean型数组转换成int型
        /// </summary>
        /// <param name="booleanArray"></param>
        /// <returns></returns>
        public static Int32 ToInteger(this Boolean[] booleanArray)
        {
            var length = booleanArray.Length;
            var chars = new Char[length];
            for (int i = 0; i < length; i++)
            {
                // Reverses the order because Convert.ToInt32 with base 2 expects the most
                // significant digit first.
                chars[length - i - 1] = booleanArray[i] ? '1' : '0';
            }
            return Convert.ToInt32(new String(chars), 2);
        }

        /// <summary>
        /// 扩展方法，判断字符串是否为空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this object str)
        {
            if (str == null)
                return true;
            return string.IsNullOrEmpty(str.ToString().Trim());
        }

        /// <summary>
        /// 扩展方法判断指定字符串不为空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNotNullOrEmpty(this object str)
        {
            if (str == null)
                return false;
            return !string.IsNullOrEmpty(str.ToString().Trim());
        }

        /// <summary>
        /// 扩展方法判断是否存在元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsHavingItems<T>(this IEnumerable<T> list)
        {
            // Any() may start enumerating the sequence, so a lazy or single-pass source has
            // already run once by the time this returns.
            return list != null && list.Any();
        }


        /// <summary>
        /// 扩展方法判断是否不存在元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsNotHavingItems<T>(this IEnumerable<T> list)
        {
            return !IsHavingItems(list);
        }

        /// <summary>
        /// 扩展方法判断是否存在元素
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsHavingItems(this IList list)
        {
            return list != null && list.Count > 0;
        }

        /// <summary>
        /// 扩展方法判断是否不存在元素
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsNotHavingItems(this IList list)
        {
            return !IsHavingItems(list);
        }

        /// <summary>
        /// 扩展方法判断是否存在元素
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsHavingItems(this IDictionary list)
        {
            return list != null && list.Count > 0;
        }

        /// <summary>
        /// 扩展方法判断是否为空或等于零
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public static bool IsNullOrZero(this long? l)
        {
            if (!l.HasValue)
                return true;
            return l.Value == 0;
        }

        /// <summary>
        /// 扩展方法判断不为空且不等于零
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public static bool IsNotNullOrZero(this long? l)
        {
            return l.HasValue && l.Value != 0;
        }

        /// <summary>
        /// 扩展方法判断是否为空或等于零
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public static bool IsNullOrZero(this int? l)
        {
            if (!l.HasValue)
                return true;
            return l.Value == 0;
        }

        /// <summary>
        /// 扩展方法判断不为空且不等于零
        /// </summary>
        /// <param name="l"></param>
        /// <returns></returns>
        public static bool IsNotNullOrZero(this int? l)
        {
            return l.HasValue && l.Value != 0;
        }

        /// <summary>
        /// 扩展方法判断是否为空或等于零
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool IsNullOrZero(this double? d)
        {
            if (!d.HasValue)
                return true;
            // Exact comparison, so a tiny nonzero result of arithmetic is not treated as zero. NaN
            // is not zero.
            return d.Value == 0;
        }

        /// <summary>
        /// 扩展方法判断不为空且不等于零
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool IsNotNullOrZero(this double? d)
        {
            return d.HasValue && d.Value != 0;
        }

        /// <summary>
        /// 扩展方法判断是否为空或等于零
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool IsNullOrZero(this decimal? d)
        {
            if (!d.HasValue)
                return true;
            return d.Value == 0;
        }

        /// <summary>
        /// 扩展方法判断不为空且不等于零
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static bool IsNotNullOrZero(this decimal? d)
        {
            return d.HasValue && d.Value != 0;
        }

        /// <summary>
        /// 扩展方法判断是否相等
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool IsEqual(this string left, string right)
        {
            // Ordinal and case-sensitive. Two null strings are equal, and null never equals a
            // non-null string.
            return string.CompareOrdinal(left, right) == 0;
        }

        public static bool IsNotEqual(this string left, string right)
        {
            return string.CompareOrdinal(left, right) != 0;
        }


        /// <summary>
        /// 扩展方法判断对象是否为空
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsNull(this object obj)
        {
            return obj == null;
        }

        /// <summary>
        /// 扩展方法判断对象不为空
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsNotNull(this object obj)
        {
            return !IsNull(obj);
        }

        /// <summary>
        /// 扩展方法强制类型转换，如果不成功则返回该类型的默认值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T As<T>(this object obj)
        {
            T returnObj;
            if (!(obj is T))
            {
                returnObj = default(T);
            }
            else
                returnObj = (T)obj;
            return returnObj;
        }

        /// <summary>
        /// 扩展方法类似集合的ForEach,对任一对象执行指定委托Action
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static T Do<T>(this T target, Action<T> action)
        {
            action(target);
            return target;
        }

        /// <summary>
        /// 扩展方法，对任一对象执行指定函数function,并返回一个指定返回类型的返回值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="R"></typeparam>
        /// <param name="target"></param>
        /// <param name="function"></param>
        /// <returns></returns>
        public static R Let<T, R>(this T target, Func<T, R> function)
        {
            return function(target);
        }

        /// <summary>
        /// 扩展方法判断执行并返回原对象(类型自动推断)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static T Self<T>(this T obj, Action<T> method)
        {
            method(obj);
            return obj;
        }

        /// <summary>
        /// 扩展方法判断执行并返回原对象(类型自动推断)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static T Self<T>(this object obj, Action<T> method)
        {
            if (obj is T)
            {
                method((T)obj);
            }
            else
                return default(T);

            return (T)obj;
        }

        /// <summary>
        /// 扩展方法判断bool?是否为空
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool ToBool(this bool? obj)
        {
            if (!obj.HasValue)
                return false;
            else
                return obj.Value;
        }

        /// <summary>
        /// 扩展方法判断字符串是否包含指定字符串
        /// </summary>
        /// <param name="content"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool CompareContains(this string content, string str)
        {
            // An empty content never matches, but an empty or blank search string always matches
            // non-empty content.
            if (content.IsNullOrEmpty())
                return false;
            if (str.IsNullOrEmpty())
                return true;

            // Only the search string is trimmed; content is searched as is and case is ignored.
            return content.IndexOf(str.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static object AsDynamic(this object obj)
        {
            return obj;
        }

        /// <summary>
        /// Runs the action on each item in order.
        /// </summary>
        public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
