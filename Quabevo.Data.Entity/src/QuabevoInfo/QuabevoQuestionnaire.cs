using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 百数通调查问卷保存接口
    /// </summary>
    public class QuabevoQuestionnaire {
        /// <summary>
        /// 计算机名称
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }

        /// <summary>
        /// 电脑社保号
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 客户端信息来源
        /// </summary>
        [JsonProperty("source")]
        public string ClientSource { get; set; }

        /// <summary>
        /// 调查问卷原因标志
        /// 1表示‘不需要的功能里有太多不需要的信息,太多信息不知道如何开始录入的’
        /// 2 表示‘我只是试用的，不想长期使用这个软件’
        /// 3 表示‘已经安装了其他软件不想使用这个软件了’
        /// 4 表示‘试用期内还没有产生实际录入的数据，价格太高’
        /// 5 表示‘试用期内还没有产生实际录入的数据，分机构太蛋疼，服务类的机构不能用’
        /// 6 表示‘试用期内还没有产生实际录入的数据，服务，产品过少，或者需要的功能还没有添加’
        /// 7 表示‘试用期内还没有产生实际录入的数据，系统不好用，或者和我们的流程不符合’
        /// 8 表示‘试用期内还没有产生实际录入的数据，软件经常出错，不稳定，或者是扩展性太差，操作不方便；特别遭受关不上的问题’
        /// 9 表示‘试用期内还没有产生实际录入的数据，信息不安全，担心密码的问题’
        /// 10 表示‘其他原因’
        /// </summary>
        [JsonProperty("reasonFlag")]
        public string ReasonFlag { get; set; }

        /// <summary>
        /// 调查问卷联系人
        /// </summary>
        [JsonProperty("contact")]
        public string UserName { get; set; }

        /// <summary>
        /// 调查问卷联系人电话
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// 调查问卷内容
        /// </summary>
        [JsonProperty("content")]
        public string Content { get; set; }
    }
}
