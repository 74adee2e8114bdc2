/*
 * Base for resumable cloud-backup tasks that talk to the backup web API. A caller first runs
 * GetLastBackupInfo, which fills the shared FileInfo from the server's '#'-separated reply.
 * StartByUserId then sets the local path and resets the stream, cancel flag and retry count, while
 * subclasses supply ContinueTask and TaskCancel. QueueRequest polls for a free server slot, and
 * GetCrc32Local checksums the local file through FileStreamLocal. Both requests shown get their
 * login token from UrlCombine, and failures go to SendErrorLog.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Helpers
{
    /// <summary>
    /// 断点续传任务基类，FileInfo 为从服务器获得的前次备份信息
    /// </summary>
    public abstract class BreakPointTaskBase
    {
        /// <summary>
        /// Null until GetLastBackupInfo succeeds; StartByUserId and GetCrc32Local throw if it is
        /// still null.
        /// </summary>
        protected QuabevoBackupInfo FileInfo;
        /// <summary>
        /// Read by QueueRequest before each poll and reset to false by StartByUserId.
        /// </summary>
        protected bool IsCancel;
        protected FileStream FileStreamLocal;
        protected Action<int> ProgressChangeAction;
        protected Action<BreakPointTaskResult> CompletedAction;
        protected int ReTryCount;
        private readonly long _userId;
        private readonly long _memberId;

        public bool CanCancel { get; set; }

        public abstract void TaskCancel();
        public abstract BreakPointTaskResult ContinueTask();

        protected BreakPointTaskBase(long userId, long memberId, Action<int> progressChangeAction, Action<BreakPointTaskResult> completedAction)
            : this(userId, memberId)
        {
            ProgressChangeAction = progressChangeAction;
            CompletedAction = completedAction;
        }

        protected BreakPointTaskBase(long userId, long memberId)
        {
            _userId = userId;
            _memberId = memberId;
            CanCancel = true;
        }

        /// <summary>
        /// 服务器地址，以"/"结尾
        /// </summary>
        protected string RemoteUrl
        {
            get { return QuabevoWebApiUrl.AcltUri; }
        }

        /// <summary>
        /// 执行期间不能取消
        /// </summary>
        public void StartTaskCannotCanel(Action<bool> action)
        {
            // The action runs synchronously with true, so CanCancel is false for exactly its
            // duration.
            CanCancel = false;
            action(true);
            CanCancel = true;
        }

        protected virtual void DisposeStream()
        {
            if (FileStreamLocal != null)
            {
                // The field is not set to null, so GetCrc32Local later sees a closed stream
                // (CanRead false) and reopens the file.
                FileStreamLocal.Close();
                FileStreamLocal.Dispose();
            }
        }

        /// <summary>
        /// FileInfo 须先由 GetLastBackupInfo 获得
        /// </summary>
        public virtual BreakPointTaskResult StartByUserId(string filePath, string fileNamelocal)
        {
            FileInfo.FilePath = filePath;
            DisposeStream();
            IsCancel = false;
            ReTryCount = 0;
            // The result is always Success: this only prepares state, and subclasses do the
            // transfer.
            return BreakPointTaskResult.Success;
        }

        /// <summary>
        /// 排队等待服务器空闲，最多询问4次，每次间隔5秒，返回1时可以开始
        /// </summary>
        protected bool QueueRequest()
        {
            try
            {
                int count = 0;
                // The sleep also follows the fourth miss, so four misses return false after about
                // 20 seconds.
                while (count++ < 4 && !IsCancel)
                {
                    var url = UrlCombine(string.Format("{0}quabevo_clt/get_online_num?", RemoteUrl), FileInfo.LoginName, new Hashtable { { "userId", FileInfo.UserId } });
                    long resultNum;
                    // The reply is a JSON string, so its quotes are stripped; unparsable text
                    // leaves resultNum 0, which counts as busy.
                    long.TryParse(HttpHelper.DownloadDataString(url).Replace("\"", ""), out resultNum);
                    if (resultNum == 1) return true;
                    Thread.Sleep(5000);
                }
                return false;
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// 获得前次备份的信息，结果以'#'分隔：第3项为文件名，第4项为CRC
        /// </summary>
        public QuabevoBackupInfo GetLastBackupInfo(string loginName, long userId, long memberId, QuabevoBackupFileType backupFileType)
        {
            string url = null, result = null;
            try
            {
                var para = new Hashtable { { "userId", userId }, { "memberId", memberId }, { "type", backupFileType } };
                url = UrlCombine(string.Format("{0}quabevo_clt/get_last_fileName?", RemoteUrl), loginName, para);
                result = HttpHelper.DownloadDataString(url).Replace("\"", "");
                // Cleared first so an empty reply returns null rather than the previous task's
                // info.
                FileInfo = null;
                if (!string.IsNullOrEmpty(result))
                {
                    // Collapsing "##" removes an empty field: "a##b#f.zip#123" gives FileName
                    // "f.zip" and Crc 123. Fewer than four fields or a non-numeric CRC throws and
                    // ends in the catch.
                    var infoArr = result.Replace("##", "#").Split('#');
                    FileInfo = new QuabevoBackupInfo { UserId = userId, LoginName = loginName, FileName = infoArr[2], Crc = long.Parse(infoArr[3]) };
                }
                return FileInfo;
            }
            catch (Exception ex)
            {
                // The URL and raw reply are kept in the log so a bad server answer can be seen.
                SendErrorLog(new Exception(string.Format("解析失败{0}!请求结果为：{1}", url, result), ex));
                FileInfo = null;
                return null;
            }
        }

        protected long GetCrc32Local()
        {
            if (FileStreamLocal == null || !FileStreamLocal.CanRead || !FileStreamLocal.CanSeek)
                FileStreamLocal = new FileStream(FileInfo.FilePath, FileMode.Open, FileAccess.Read);
            var buffer = new byte[FileStreamLocal.Length];
            FileStreamLocal.Seek(0, SeekOrigin.Begin);
            FileStreamLocal.Read(buffer, 0, buffer.Length);
            // 关闭文件，校验失败时才能删除
            FileStreamLocal.Dispose();
            return (long)CRC.GetCRC32(buffer);
        }

        /// <summary>
        /// 加上登陆Token参数，hash 中各项以 key=value 追加，不做URL编码
        /// </summary>
        protected string UrlCombine(string url, string loginName, Hashtable hash)
        {
            // A new GUID per URL gives each request its own token.
            var acRandomNum = Guid.NewGuid().ToString();
            url = url + string.Format("acLogUserName={0}&acRandomNum={1}&acToken={2}", loginName, acRandomNum, HttpHelper.CreateToken(loginName, acRandomNum)) + "&simp=1&";

            foreach (var p in hash.Keys)
            {
                // Values are appended through their string form, and Hashtable gives no fixed
                // order, so parameter order can vary.
                url = url + p + "=" + hash[p] + "&";
            }

            // This drops the final '&', which is the one after "simp=1" when hash is empty.
            return url.TrimEnd('&');
        }

        public void SendErrorLog(Exception ex)
        {
            // Errors while reporting are swallowed, so this never throws and can be called from
            // catch blocks.
            try
            {
                QuabevoErrorLogInfo.New(_userId, _memberId, string.Empty, string.Format("CustomQuestionText:_CloudBackup_{0}\r\n{1}", ex, LogHelper.CurrentLogMessage), QuabevoErrorLogType.MainProgram, "", "").Request();
            }
            catch
            { }
        }
    }
}
