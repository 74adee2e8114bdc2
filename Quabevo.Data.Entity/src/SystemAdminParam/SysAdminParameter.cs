using Newtonsoft.Json;
namespace Quabevo.Data.Entity.SystemAdminParam
{
    /// <summary>
    /// The properties are auto-properties, so editing them raises no change notification for bound
    /// UI.
    /// </summary>
    public class SysAdminParameter : NotifyEntity
    {
        /// <summary>
        /// 获取或设置 参数键.
        /// </summary>
        /// <value>参数键.</value>
        [JsonProperty("parameterKey")]
        public string ParameterKey { get; set; }

        /// <summary>
        /// 获取或设置 参数名称.
        /// </summary>
        /// <value>参数名称.</value>
        [JsonProperty("parameterName")]
        public string ParameterName { get; set; }

        /// <summary>
        /// 获取或设置 参数顺序.
        /// </summary>
        /// <value>参数顺序.</value>
        [JsonProperty("parameterOrder")]
        public int ParameterOrder { get; set; }

        /// <summary>
        /// 获取或设置 参数类型.
        /// </summary>
        /// <value>参数类型.</value>
        [JsonProperty("parameterType")]
        public string ParameterType { get; set; }

        /// <summary>
        /// 获取或设置 参数值.
        /// </summary>
        /// <value>参数值.</value>
        [JsonProperty("parameterValue")]
        public string ParameterValue { get; set; }
    }
}
