using System;
using System.Reflection;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.IO;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Extensions
{
    /// <summary>
    /// 类型扩展
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// 取得标记的属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assembly"></param>
        /// <returns></returns>
        public static T GetCustomAttribute<T>(this Assembly assembly) where T : Attribute
        {
            // With several matching attributes only the first is returned, and their order is not
            // fixed. The inherit flag is ignored for assemblies.
            var attributes = assembly.GetCustomAttributes(typeof(T), true);
            if (attributes == null || attributes.Count() == 0)
            {
                return default(T);
            }
            return (T)attributes[0];
        }

        /// <summary>
        /// 取得标记的属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <returns></returns>
        public static T GetCustomAttribute<T>(this Type type) where T : Attribute
        {
            var attributes = type.GetCustomAttributes(typeof(T), true);
            if (attributes == null || attributes.Count() == 0)
            {
                return default(T);
            }
            return (T)attributes[0];
        }

        /// <summary>
        /// 取得标记的属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <returns></returns>
        public static T GetCustomAttribute<T>(this MemberInfo type) where T : Attribute
        {
            var attributes = type.GetCustomAttributes(typeof(T), true);
            if (attributes == null || attributes.Count() == 0)
            {
                return default(T);
            }
            return (T)attributes[0];
        }

        /// <summary>
        /// 判断是否是实现指定接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool ImplementsInterface<T>(this Type type)
        {
            var interfaces = type.GetInterfaces();

            return interfaces.Contains(typeof(T));
        }

         /// <summary>
        /// 判断是否是实现指定接口
        /// </summary>
        /// <param name="type"></param>
        /// <param name="interfaceType"></param>
        /// <returns></returns>
        public static bool ImplementsInterface(this Type type, Type interfaceType)
        {
            var interfaces = type.GetInterfaces();

            return interfaces.Contains(interfaceType);
        }

        /// <summary>
        /// 判断是否是实现指定接口
        /// </summary>
        public static bool ImplementsRawGenericInterface(this Type type, Type genType, out IEnumerable<Type> interfaceTypes)
        {
            // Where is lazy, so the out sequence runs GetInterfaces again each time it is
            // enumerated.
            interfaceTypes = type.GetInterfaces().Where(
               x =>
                   x.IsGenericType &&
                   x.GetGenericTypeDefinition() ==
                       genType.GetGenericTypeDefinition());

            return interfaceTypes.Count() > 0;
        }

        /// <summary>
        /// 判断是否是实现指定接口
        /// </summary>
        public static bool ImplementsRawGenericInterface(this Type type, Type genType)
        {
            var interfaceTypes = type.GetInterfaces().Where(
               x =>
                   x.IsGenericType &&
                   x.GetGenericTypeDefinition() ==
                       genType.GetGenericTypeDefinition());

            return interfaceTypes.Count() > 0;
        }


        /// <summary>
        /// Determines whether the specified type is a dictionary.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///     <c>true</c> if the specified type is a dictionary; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDictionaryType(this Type type)
        {
            // The first check catches IDictionary<,> itself, because an interface type does not
            // list itself among its GetInterfaces.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>))
            {
                return true;
            }
            else
            {
                var tList = type.GetInterfaces().Where(t => t.IsGenericType);
                var gtiList = tList.Select(t => t.GetGenericTypeDefinition());
                return gtiList.Any(t => t == typeof(IDictionary<,>));
            }
        }

        /// <summary>
        /// Determines whether the specified type is an enumerable.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///     <c>true</c> if the specified type is an enumerable; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEnumerableType(this Type type)
        {
            // An interface type such as IEnumerable itself gives false, because GetInterfaces does
            // not include the type it is called on.
            return type.GetInterfaces().Contains(typeof(System.Collections.IEnumerable));
        }

        /// <summary>
        /// Determines whether the specified type is a nullable type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///     <c>true</c> if the specified type is nullable; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNullableType(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>));
        }

        /// <summary>
        /// 判断是否实际基类型,如果是范型则根据其范型确定其类型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="toCheck"></param>
        /// <returns></returns>
        public static bool IsSubclassOfRawGeneric(this Type type, Type toCheck)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (type == cur)
                {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }

        /// <summary>
        /// 匿名类型自动转换为 Dictionary
        /// </summary>
        ///<![CDATA[
        ///object testObj = new
        ///{
        ///  A=true,
        ///  B="testString",
        ///  C="testString2"
        ///};
        ///Dictionary<string, object> dictionary = testObj.AnonymousTypeToDictionary();
        ///]]>
        public static Dictionary<string, object> AnonymousTypeToDictionary(this object data)
        {
            var result = new Dictionary<string, object>();
            // A duplicate name, such as a property hidden with new, makes Add throw. Indexers are
            // not skipped, and GetValue throws on them.
            foreach (var fi in data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (fi.CanRead)
                {
                    result.Add(fi.Name, fi.GetValue(data, null));  
                } 
            }
            return result;
        }

        /// <summary>
        /// 获取属性名称
        /// </summary>
        /// <typeparam name="TObject"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="this"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string GetPropertyName<TObject, TProperty>(this TObject @this, Expression<Func<TObject, TProperty>> expression)
        {
            // Only a direct member access works. A lambda that boxes or converts, such as a value
            // property read as object, makes Body a UnaryExpression and this cast throws;
            // GetMemberInfo below handles that case.
            return ((MemberExpression)expression.Body).Member.Name;
        }

        public static TProperty GetPropertyValue<TObject, TProperty>(this TObject obj, string propName)
        {
            // GetProperty returns null for an unknown name, which then throws
            // NullReferenceException. The property is looked up on the static type TObject, not on
            // obj's runtime type.
            return (TProperty)typeof(TObject).GetProperty(propName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.GetProperty).GetValue(obj, null);
        }

        /// <summary>
        /// 代替实现Null-Safe Navigation,例如: var name = (customer == null) ? null : customer.Name;
        /// 改为 customer.NullSafely(p => p.Name);
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="src"></param>
        /// <param name="path"></param>
        public static void NullSafely<TSource>(this TSource src, Action<TSource> path) where TSource : class
        {
            if (src != null)
            {
                path(src);
            }
        }

        /// <summary>
        /// 代替实现Null-Safe Navigation,例如: var name = (customer == null) ? null : customer.Name;
        /// 改为 customer.NullSafely(p => p.Name);
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="src"></param>
        /// <param name="path"></param>
        public static T NullSafely<TSource, T>(this TSource src, Func<TSource, T> path) where TSource : class
        {
            return (src != null) ? path(src) : default(T);
        }

        /// <summary>
        /// 代替实现Null-Safe Navigation,例如: var name = (customer == null) ? null : customer.Name;
        /// 改为 customer.NullSafely(p => p.Name);
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="src"></param>
        /// <param name="path"></param>
        public static T NullSafely<TSource, T>(this TSource src, Func<TSource, T> path, T fallbackValue) where TSource : class
        {
            return (src == null) ? fallbackValue : path(src);
        }

        /// <summary>
        /// 代替无用的Try-Catch
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="T"></typeparam>
        [DebuggerStepThrough]
        public static T Safely<TSource, T>(this TSource src, Func<TSource, T> path)
        {
            // Every exception is swallowed, including ones from bugs inside path, and the caller
            // only gets default(T).
            try
            {
                return path(src);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// 代替无用的Try-Catch
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        [DebuggerStepThrough]
        public static void Safely<TSource>(this TSource src, Action<TSource> path)
        {
            try
            {
                path(src);
            }
            catch { }
        }

        /// <summary>
        /// 代替无用的Try-Catch
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="T"></typeparam>
        [DebuggerStepThrough]
        public static T Safely<TSource, T>(this TSource src, Func<TSource, T> path, T fallbackValue)
        {
            try
            {
                return path(src);
            }
            catch { return fallbackValue; }
        }

        /// <summary>
        /// 安全格式化字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SafelyToString(this object obj)
        {
            try
            {
                // A null obj throws here and is caught, so null yields the empty string.
                return obj.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 简易安全转换
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringOrDefault(this object src)
        {
            return TypeUtilities.SafelyConvert<string>(src);
        }

        /// <summary>
        /// 简易安全转换
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToStringUsingTypeConverter(this object src)
        {
            // A null src throws here, since GetConverter needs an instance.
            return TypeDescriptor.GetConverter(src).ConvertToString(src);
        }

        /// <summary>
        /// 简易安全转换
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static T SafelyConvertTo<T>(this object src)
        {
            return TypeUtilities.SafelyConvert<T>(src);
        }

        /// <summary>
        /// 简易安全转换
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static T SafelyConvertTo<T>(this object src, T fallbackValue)
        {
            return TypeUtilities.SafelyConvert<T>(src, fallbackValue);
        }

        /// <summary>
        /// 이 프로그램이 있는 이 서버의 파일 물리주소를 불러온다
        /// </summary>
        /// <param name="ass"></param>
        /// <returns></returns>
        public static string CodeBaseLocalPath(this Assembly ass)
        {
            string codebase = ass.GetName().CodeBase;
            return new Uri(codebase).LocalPath;
        }

        /// <summary>
        /// 이 프로그램이 있는 이 서버의 디렉토리 물리주소를 불러온다
        /// </summary>
        /// <param name="ass"></param>
        /// <returns></returns>
        public static string CodeBaseLocalPathDirectory(this Assembly ass)
        {
            string codebase = ass.GetName().CodeBase;
            return Path.GetDirectoryName(new Uri(codebase).LocalPath);
        }

        /// <summary>
        /// string을 probeMethodInfo로 변환
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static MethodInfo AsMethodInfo(this string methodName, Type targetType)
        {
            // A blank name returns null. A non-blank name that matches nothing throws, and an
            // overloaded name throws AmbiguousMatchException.
            if (!methodName.IsNullOrEmpty())
            {
                MethodInfo methodInfo = targetType.GetMethod(methodName,
                  BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

                if (methodInfo == null)
                    throw new Exception(string.Format("Method '{0}' could not be found on '{1}'.",
                      methodName, targetType.FullName));
                return methodInfo;
            }
            return null;
        }

        public static TR SaftyGetProperty<TR, T>(this T obj, Func<T, TR> func) where T : class
        {
            if (func != null && obj != null)
                return func(obj);
            else
                return default(TR);
        }

        public static TR SaftyGetProperty<TR, T>(this object obj, Func<T, TR> func)
        {
            if (obj is T && func != null)
                return func((T)obj);
            else
                return default(TR);
        }

        public static TR SaftyGetProperty<TR, T>(this object obj, Func<T, TR> func, Func<TR> defaultValue)
        {
            if (obj is T && func != null)
                return func((T)obj);
            else
                return defaultValue != null ? defaultValue() : default(TR);
        }

        public static void SaftyInvoke<T>(this object obj, Action<T> action)
        {
            if (obj is T && action != null)
                action((T)obj);
        }

        public static void SaftyInvoke<T>(this T obj, Action<T> action) where T : class
        {
            // For a reference type, default(T) is null, so this is a null check.
            if (obj != default(T) && action != null)
                action(obj);
        }

        public static bool If<T>(this object obj, Func<T, bool> func)
        {
            if (obj is T && func != null)
                return func((T)obj);
            else
                return false;
        }

        /// <summary>
        /// Never returns null despite the nullable result: a null obj or a null func gives false.
        /// </summary>
        public static bool? If<T>(this T obj, Func<T, bool> func)
        {
            if (ReferenceEquals(obj, default(T)) || func == null)
                return false;
            else
                return func(obj);
        }

        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            var lambda = (LambdaExpression)expression;

            MemberExpression memberExpression;
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambda.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else
                memberExpression = (MemberExpression)lambda.Body;

            return memberExpression.Member;
        }

        public static object GetValue(this Expression expression)
        {
            var lambda = (LambdaExpression)expression;
            // Only lambdas with no parameters can be invoked here; anything else throws on
            // argument count.
            return lambda.Compile().DynamicInvoke();
        }

        /// <summary>
        /// Is(키워드가 아님 체크해보시오)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool Is<T>(this object obj)
        {
            return obj is T;
        }

        /// <summary>
        /// IsNot(키워드가 아님 체크해보시오)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool IsNot<T>(this object obj)
        {
            return !(obj is T);
        }

        /// <summary>
        /// 根据类型返回默认值
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object GetDefaultValue(this Type type)
        {
            TypeCode proType = Type.GetTypeCode(type);
            if (proType == TypeCode.Object && type.IsValueType)
                return Activator.CreateInstance(type);
            return GetDefualtValue(proType);
        }

        /// <summary>
        /// 根据TypeCode得到默认值
        /// </summary>
        /// <param name="typeCode"></param>
        /// <returns></returns>
        public static object GetDefualtValue(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean: return false;
                case TypeCode.Byte: return (Byte)0;
                case TypeCode.Char: return (Char)0;
                case TypeCode.DateTime: return new DateTime();
                case TypeCode.DBNull: return null;
                case TypeCode.Decimal: return 0M;
                case TypeCode.Double: return 0D;
                case TypeCode.Empty: return null;
                case TypeCode.Int16: return (Int16)0;
                case TypeCode.Int32: return 0;
                case TypeCode.Int64: return 0L;
                case TypeCode.Object: return null;
                case TypeCode.SByte: return (SByte)0;
                case TypeCode.Single: return 0F;
                case TypeCode.String: return null;
                case TypeCode.UInt16: return (UInt16)0;
                case TypeCode.UInt32: return (UInt32)0;
                case TypeCode.UInt64: return (UInt64)0L;

                default: return null;
            }
        }
    }
}
