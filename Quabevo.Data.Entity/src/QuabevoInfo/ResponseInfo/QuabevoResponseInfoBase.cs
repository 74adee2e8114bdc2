/*
 * Defines the common shape of server replies: a return code, an optional URL to open, an error
 * message, an id and nested validation details down to per-row cell messages. IsSuccessful reads
 * the return code for callers. Result types such as the supplier replies derive from this class
 * and add their own payload.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    /// <summary>
    /// Abiz返回信息基类。
    /// </summary>
    public class QuabevoResponseInfoBase {
        /// <summary>
        /// 每页的个数
        /// </summary>
        public static int CountOfPrePage => 100;

        /// <summary>
        /// 返回信息中的代码
        /// </summary>
        [JsonProperty("retCode")]
        public string ReturnCode { get; set; }

        /// <summary>
        /// 需要打开的URL
        /// </summary>
        [JsonProperty("url")]
        public string Url { get; set; }

        /// <summary>
        /// JsonIgnore keeps this derived flag out of the JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsSuccessful {
            get {
                // TryParse leaves code at 0 when ReturnCode is null or not an integer, so "1"
                // gives true, while "0", "abc" and null give false. int.TryParse also accepts
                // surrounding whitespace and forms such as "01".
                int code = 0;
                int.TryParse(ReturnCode, out code);
                return code == 1;
            }
        }

        /// <summary>
        /// 数据的验证错误信息
        /// </summary>
        [JsonProperty("retValidationMsg")]
        public ValidationResultInfo ValidationResult { get; set; }

        /// <summary>
        /// 返回错误信息。如果验证错误，则是一个字符串；如果是数据的验证错误，则是一个验证类型
        /// </summary>
        [JsonProperty("retMsg")]
        public string ErrMsg { get; set; }

        /// <summary>
        /// 当需要返还修改的数据的Id时存放
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Nullable, so it stays null when the reply leaves out "isLessLimit".
        /// </summary>
        [JsonProperty("isLessLimit")]
        public bool? IsLessLimit { get; set; }

        /// <summary>
        /// 验证结果集
        /// </summary>
        public class ValidationResultInfo {
            /// <summary>
            /// Typed as object, so Json.NET stores whatever JSON arrives, an object or array token
            /// or a primitive, and the reader has to cast it.
            /// </summary>
            [JsonProperty("content")]
            public object Content { get; set; }

            /// <summary>
            /// Cell-level messages not tied to a row.
            /// </summary>
            [JsonProperty("msg")]
            public IList<ValidationMsg> Msgs { get; set; }

            /// <summary>
            /// Per-row messages, each carrying its own list of cell messages.
            /// </summary>
            [JsonProperty("rowMsg")]
            public IList<ValidationRowMsg> RowMsgs { get; set; }

            /// <summary>
            /// Raw type string from the reply; the code here does not interpret it.
            /// </summary>
            [JsonProperty("type")]
            public string Type { get; set; }

            /// <summary>
            /// 单元格验证消息
            /// </summary>
            public class ValidationMsg {
                /// <summary>
                /// The JSON key is spelled "filedName", and the attribute has to match that
                /// spelling or the field stays null.
                /// </summary>
                [JsonProperty("filedName")]
                public string FiledName { get; set; }

                /// <summary>
                /// Message text for that field.
                /// </summary>
                [JsonProperty("msg")]
                public string Msg { get; set; }
            }

            /// <summary>
            /// 数据行验证信息
            /// </summary>
            public class ValidationRowMsg {
                /// <summary>
                /// 从1开始的行数
                /// </summary>
                [JsonProperty("rowNum")]
                public string Row { get; set; }

                /// <summary>
                /// Cell messages belonging to the row given in Row.
                /// </summary>
                [JsonProperty("msgs")]
                public IList<ValidationMsg> Msgs { get; set; }
            }
        }
    }
}
