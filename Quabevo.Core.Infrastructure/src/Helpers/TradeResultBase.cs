namespace Quabevo.Core.Infrastructure.Helpers
{
    /// <summary>
    /// 交易接口返回对象基类，recFlag "0" 成功，"1" 失败
    /// </summary>
    public abstract class TradeResultBase
    {
        public string recFlag { get; set; }

        public string recMsg { get; set; }
    }

    /// <summary>
    /// 是否已订阅，Data "Y" 表示已订阅
    /// </summary>
    public class TradeResultJudgeSubscriptioninfo : TradeResultBase
    {
        public string Data { get; set; }
    }

    /// <summary>
    /// 订阅信息，Data 为JSON数组文本
    /// </summary>
    public class TradeResultGetSubscription : TradeResultBase
    {
        public string Data { get; set; }
    }

    /// <summary>
    /// 保存订阅结果
    /// </summary>
    public class TradeResultSaveSubscription : TradeResultBase
    {
    }
}
