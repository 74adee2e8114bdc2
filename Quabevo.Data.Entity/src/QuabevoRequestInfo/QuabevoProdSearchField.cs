namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 商品支持的搜索字段 【见common.xsl SearchField】
    /// </summary>
    public class QuabevoProdSearchField
    {
        /// <summary>
        /// 商品代码
        /// </summary>
        public static readonly string ProdNo = "prodNo";
        /// <summary>
        /// 物料编码
        /// </summary>
        public static readonly string DisplayCode = "displayCode";
        /// <summary>
        /// 商品名称
        /// </summary>
        public static readonly string Name = "name";
    }

    /// <summary>
    /// Values sent as the searchType parameter of GetSearchTipInOthers.
    /// </summary>
    public class QuabevoProdSearchType
    {
        /// <summary>
        /// 相等
        /// </summary>
        public static readonly string Equal = "equal";

        /// <summary>
        /// 模糊匹配
        /// </summary>
        public const string Like = "like";
    }
}
