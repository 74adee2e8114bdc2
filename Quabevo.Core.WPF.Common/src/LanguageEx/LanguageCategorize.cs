namespace Quabevo.Core.WPF.Common.LanguageEx
{
    /// <summary>
    /// Categories of the interface texts and the keys inside them.
    /// </summary>
    public static class LanguageCategorize
    {
        public const string Authority = "Authority";

        /// <summary>
        /// Keys of the Authority category.
        /// </summary>
        public static class AuthorityKeySettings
        {
            public const string AuthoritySetting = "AuthoritySetting";

            public const string VipAuthorityManage = "VipAuthorityManage";
        }
    }
}
