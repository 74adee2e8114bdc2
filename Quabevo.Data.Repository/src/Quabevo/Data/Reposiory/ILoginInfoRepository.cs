using Quabevo.Data.Entity;

namespace Quabevo.Data.Reposiory
{
    /// <summary>
    /// LGN缓存接口
    /// </summary>
    public interface ILoginInfoRepository
    {
        /// <summary>
        /// 获取登录信息
        /// </summary>
        /// <returns></returns>
        LoginInfo GetLoginInfo();

        /// <summary>
        /// 保存登录信息
        /// </summary>
        /// <param name="info"></param>
        void Save(LoginInfo info);
    }
}
