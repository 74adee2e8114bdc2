namespace Quabevo.Core.WPF.Common.LanguageEx
{
    /// <summary>
    /// 语言环境
    /// </summary>
    public enum LanguageEnvironment
    {
        /// <summary>
        /// 简体中文环境
        /// </summary>
        ZhCN,
        /// <summary>
        /// 英文环境
        /// </summary>
        EnUS,
        /// <summary>
        /// 日语环境
        /// </summary>
        JaJP
    }

}
