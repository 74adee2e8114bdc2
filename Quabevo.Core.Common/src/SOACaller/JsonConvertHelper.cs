/*
 * Converts between objects and JSON text. It has thin Newtonsoft.Json wrappers and a reader for
 * the value found under "root" then "data". A reflection-based writer emits only properties whose
 * first custom attribute has a PropertyName property. It returns them as a "JSON"-prefixed object
 * string with every value quoted.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Reflection;
using System.Text;

namespace Quabevo.Core.Common.SOACaller
{
    public static class JsonConvertHelper
    {
        /// <summary>
        /// 序列化json字符串
        /// </summary>
        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T DeserializeObject<T>(string obj)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(obj);
            }
            catch (System.Exception)
            {
                // Any parse error yields default(T), so callers cannot tell a failure from a JSON
                // null.
                return default(T);
            }
        }

        /// <summary>
        /// 从javascript的返回值字符串中获得json串的值
        /// </summary>
        public static string GetJsonData(this string html)
        {
            // Throws if "root" or "data" is missing. Nested values are reparsed from their
            // ToString text: {"root":{"data":"x"}} returns "x".
            var dict = JsonConvert.DeserializeObject<Dictionary<object, object>>(html);
            object root = dict["root"];
            var dataDict = JsonConvert.DeserializeObject<Dictionary<object, object>>(root.ToString());
            object data = dataDict["data"];
            string content = data.ToString();

            return content;
        }

        public static string JsonParse(object info)
        {
            //创建一个StringBuilder实例
            StringBuilder jsonStr = new StringBuilder();
            //获取所有的属性信息
            jsonStr.Append('{');
            PropertyInfo[] propertiyInfo = info.GetType().GetProperties();
            foreach (PropertyInfo property in propertiyInfo)
            {
                //判断是否有PropertyAttribute自定义类型
                object[] objArr = property.GetCustomAttributes(false);
                if (objArr.Length == 0)
                {
                    continue;
                }
                //判断是否是需要序列化的属性
                var pratt = objArr[0] as System.Attribute;
                //获取属性的名称作为josn的key
                PropertyInfo nameProperty = pratt.GetType().GetProperty("PropertyName");
                if (nameProperty == null)
                {
                    continue;
                }
                object attName = nameProperty.GetValue(pratt, System.Reflection.BindingFlags.Public, null, null, null);
                object value = property.GetValue(info, System.Reflection.BindingFlags.Public, null, null, null);
                // Null values are left out entirely, key included.
                if (value != null)
                {
                    // Every value is written as a quoted string, with double quotes turned into
                    // single quotes: an int 5 named "id" becomes "id":"5".
                    jsonStr.Append(string.Format("\"{0}\":\"{1}\",", attName, value.ToString().Replace('\"', '\'')));
                }
            }
            // Drops the trailing comma, if any property was written.
            if (jsonStr[jsonStr.Length - 1] == ',')
            {
                jsonStr.Remove(jsonStr.Length - 1, 1);
            }
            jsonStr.Append('}');
            // The two Replace calls first collapse double backslashes, then double every
            // backslash. So both a\b and a\\b end up as a\\b.
            return string.Format("JSON{0}", jsonStr.Replace("\\\\", "\\").Replace("\\", "\\\\"));
        }
    }
}
