/*
 * Thin wrappers over Newtonsoft.Json. Serialization passes straight through, deserialization
 * swallows any exception and returns default(T), and GetJsonData pulls a value nested two levels
 * deep.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quabevo.Core.Infrastructure.Helpers
{
    public static class JsonConvertHelper
    {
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
            catch (Exception)
            {
                // Gives null for reference types and zero or false for value types, so callers
                // cannot tell bad input from a genuine default.
                return default(T);
            }
        }

        /// <summary>
        /// 获得Result中的Data节点内容
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public static string GetJsonData(this string html)
        {
            var form = JsonConvert.DeserializeObject<Dictionary<object, object>>(html);
            var result = form["result"];
            // The nested value is turned back into JSON text and parsed again. For
            // {"result":{"data":5}} the method returns "5". A missing key throws.
            var info = JsonConvert.DeserializeObject<Dictionary<object, object>>(result.ToString());
            var data = info["data"];
            return data.ToString();
        }
    }
}
