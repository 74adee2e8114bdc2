namespace Quabevo.Core.WPF.Common.Extensions
{
    using System.ComponentModel;
    using System.Resources;

    /// <summary>
    /// 设置枚举类型的来源
    /// </summary>
    public enum TextSource
    {
        /// <summary>
        /// Description属性（包括多国语言：DescriptionLocalKey）
        /// </summary>
        DescriptionAttribute,
        /// <summary>
        /// 从资源文件中获取
        /// </summary>
        Resource
    }
}
