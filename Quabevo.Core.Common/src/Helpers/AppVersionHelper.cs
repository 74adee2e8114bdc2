/*
 * Reads version strings from RegistryHelper.RegistryInfo and compares dotted four-part versions.
 * The two comparisons are independent and differ on malformed input: CheckIsNewestVersion maps
 * empty or 2018/2019-series values to a fixed baseline and returns true for short versions, while
 * CheckIsHigherVersion throws.
 */
namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// 程序版本信息辅助类
    /// </summary>
    public static class AppVersionHelper
    {
        /// <summary>
        /// 获取注册表中的版本号
        /// </summary>
        public static string GetVersionInRegist()
        {
            var version = RegistryHelper.RegistryInfo.Version;
            return version;
        }

        /// <summary>
        /// 获取注册表中预览版版本号
        /// </summary>
        public static string GetPreviewVersionInRegist()
        {
            var verson = RegistryHelper.RegistryInfo.PreviewVersion;
            return verson;
        }

        /// <summary>
        /// 获取注册表中的产品数据库信息版本号
        /// </summary>
        public static string GetDbVersionInRegist()
        {
            var version = "";
            return version;
        }

        /// <summary>
        /// 检查程序是否是最新版本
        /// </summary>
        public static bool CheckIsNewestVersion(string currentVersion, string otherVersion)
        {
            // currentVersion must not be null, since Split runs on it before any check.
            var currentVersions = currentVersion.Split('.');

            // An empty other version, or one in the 1.2018 or 1.2019 series, becomes 1.2019.1.10.
            // So current 1.2019.2.0 against other 1.2018.5.5 compares as newest.
            if (string.IsNullOrEmpty(otherVersion) || otherVersion.StartsWith("1.2018.") || otherVersion.StartsWith("1.2019."))
            {
                otherVersion = "1.2019.1.10";
            }
            var otherVersions = otherVersion.Split('.');

            // Fewer than four parts on either side returns true without comparing. More than four
            // parts, or a non-numeric part, makes the System.Version constructor throw.
            if (currentVersions.Length < 4 || otherVersions.Length < 4)
            {
                return true;
            }

            var ver = new System.Version(currentVersion);
            var ver1 = new System.Version(otherVersion);

            // Parts compare numerically from major to revision, so equal versions also count as
            // newest.
            var result = ver.CompareTo(ver1) >= 0;

            return result;
        }

        /// <summary>
        /// 检查其他版本是否高于当前版本
        /// </summary>
        /// <param name="currentVersion">当前版本</param>
        /// <param name="otherVersion">其它版本</param>
        /// <returns>false:另一个版本高于当前版本 true:不高于</returns>
        public static bool CheckIsHigherVersion(string currentVersion, string otherVersion)
        {
            var currentVersions = currentVersion.Split('.');
            var otherVersions = otherVersion.Split('.');

            if (currentVersions.Length < 4 || otherVersions.Length < 4)
            {
                throw new System.Exception("程序版本信息格式不正确");
            }

            for (var i = 0; i < 4; i++)
            {
                var newOne = int.Parse(otherVersions[i]);
                var oldOne = int.Parse(currentVersions[i]);

                if (newOne >= oldOne)
                {
                    if (newOne == oldOne)
                        continue;

                    return false;
                }
                else
                {
                    break;
                }
            }

            return true;
        }
    }
}
