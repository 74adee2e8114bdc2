/*
 * Keeps the login info in a single file named LGN under UrlHelper.AppDataLocalPath rather than in
 * a cache. Save serializes the object to JSON, passes it through DESHelper.Encode and writes it as
 * one length-prefixed string. GetLoginInfo reverses those steps, so the two must keep the same
 * format.
 */
using System;
using System.IO;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Reposiory
{
    /// <summary>
    /// 登录信息存储在仓储，不用缓存
    /// </summary>
    public class LoginInfoRepository : Respository<LoginInfo>, ILoginInfoRepository
    {
        /// <summary>
        /// 获取登录信息
        /// </summary>
        /// <returns></returns>
        public LoginInfo GetLoginInfo()
        {
            // With no file there is no saved login, and null is returned.
            if (!IsFileExist) return null;
            try
            {
                using (var reader = new BinaryReader(new FileStream(FilePath, FileMode.Open)))
                {
                    string strEncode = reader.ReadString();
                    string strdata = DESHelper.Decode(strEncode);
                    LoginInfo info = JsonConvertHelper.DeserializeObject<LoginInfo>(strdata);
                    return info;
                }
            }
            catch (Exception)
            {
                // Any read, decode or deserialize failure deletes the file so that later calls
                // find no file; a failed delete is ignored and null is still returned.
                try
                {
                    File.Delete(FilePath);
                }
                catch (Exception) 
                { 
                }
                return null;
            }
        }

        public void Save(LoginInfo info)
        {
            string strdata = JsonConvertHelper.SerializeObject(info);
            string str = DESHelper.Encode(strdata);
            // FileMode.Create replaces any earlier file, so only the latest login is kept.
            using (var writer = new BinaryWriter(new FileStream(FilePath, FileMode.Create)))
            {
                writer.Write(str);
            }
        }

        /// <summary>
        /// 登录信息文件路径
        /// </summary>
        private string FilePath
        {
            get
            {
                var path = Path.Combine(UrlHelper.AppDataLocalPath, "LGN");
                return path;
            }
       }

        /// <summary>
        /// 文件是否存在
        /// </summary>
        private bool IsFileExist
        {
            get
            {
                return File.Exists(FilePath);
            }
        }
    }
}
