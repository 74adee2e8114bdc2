/*
 * Shared base for resumable cloud backup transfer tasks: it holds the current backup description,
 * the local and remote streams, retry and byte counters, and the progress and completion callbacks
 * that subclasses drive. GetLastBackupInfo fills FileInfo from the server, StartCloudWork then
 * sets its file path and resets streams and counters, and subclasses read the local file through
 * GetBytes. Server replies are quoted strings parsed here; request and parse failures go to
 * SendErrorLog and become null, false or empty results instead of exceptions.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Threading;

using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.View.Home.Specific;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.Infrastructure.Specific
{
    public abstract class BreakPointTaskBase
    {
        protected QuabevoBackupInfo FileInfo;
        protected bool IsCancel;
        protected FileStream FileStreamLocal;
        protected Stream FileWriterRemote;
        protected Action<int> ProgressChangeAction;
        protected Action<BreakPointTaskResult> CompletedAction;
        protected int ReTryCount;
        protected long BytesTotal;
        protected long BytesSent;

        public bool CanCancel { get; set; }
        
        public abstract void TaskCancel();
        public abstract BreakPointTaskResult ContinueTask();

        /// <summary>
        /// Clears CanCancel while action runs and sets it back to true after action returns; action
        /// always receives true.
        /// </summary>
        public void StartTaskCannotCanel(Action<bool> action)
        {
            CanCancel = false;
            action(true);
            CanCancel = true;
        }

        protected BreakPointTaskBase(Action<int> progressChangeAction, Action<BreakPointTaskResult> completedAction)
        {
            ProgressChangeAction = progressChangeAction;
            CompletedAction = completedAction;
            CanCancel = true;
        }

        protected BreakPointTaskBase()
        {
            CanCancel = true;
        }

        public QuabevoBackupInfo GetCurrentInfo()
        {
            return FileInfo;
        }

        protected virtual void DisposeStream()
        {
            if (FileStreamLocal != null)
            {
                FileStreamLocal.Close();
                FileStreamLocal.Dispose();
            }

            if (FileWriterRemote != null)
            {
                FileWriterRemote.Close();
                FileWriterRemote.Dispose();
            }
        }

        /// <summary>
        /// FileInfo must already be set, for example by a successful GetLastBackupInfo, or
        /// assigning FilePath throws.
        /// </summary>
        public virtual BreakPointTaskResult StartCloudWork(string filePath, string fileNamelocal)
        {
            FileInfo.FilePath = filePath;
            DisposeStream();
            IsCancel = false;
            ReTryCount = 0;
            return BreakPointTaskResult.IsPrepare;
        }

        /// <summary>
        /// Asks the server up to four times, 5 seconds apart, and returns true as soon as the reply
        /// with its outer quotes removed parses to 1. Stops early once IsCancel is set; an
        /// unparsable reply counts as 0 and is retried.
        /// </summary>
        protected bool QueueRequest()
        {
            try
            {
                int count = 0;
                while (count++ < 4 && !IsCancel)
                {
                    string result = QuabevoGetOnlineNumRequestInfo.New(LoginStoring.UserId, LoginStoring.Token).Request();
                    long resultNum = 0;
                    long.TryParse(SubStringEnds(result), out resultNum);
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
        /// The reply is '#'-separated once quotes are removed and '##' is collapsed to '#'.
        /// Example: a##b#c#42#d becomes [a, b, c, 42, d], so 42 is parsed as a long, c is passed
        /// as-is and d goes through FromBase64. An empty reply gives an empty info (0, "", null).
        /// </summary>
        public QuabevoBackupInfo GetLastBackupInfo(QuabevoBackupFileType backupFileTypetype)
        {
            try
            {
                var request= QuabevoGetLastFileNameRequestInfo.New(backupFileTypetype, RegistryHelper.RegistryInfo.Version, LoginStoring.UserId, LoginStoring.Token);
                var result = request.Request();
                try
                {
                    var subStr = result.Replace("\"", "");
                    if (!string.IsNullOrEmpty(subStr))
                    {
                        var infoArr = subStr.Replace("##", "#").Split('#');
                        FileInfo = new QuabevoBackupInfo(long.Parse(infoArr[3]), infoArr[2],FromBase64(infoArr[4]));
                    }
                    else
                    {
                        FileInfo = new QuabevoBackupInfo(0, "", null);
                    }
                }
                catch (Exception)
                {
                    string exMsg = string.Format("解析失败{0}!请求结果为：{1}", request.Url, result);
                    Exception exx=new Exception(exMsg);
                    throw (exx);
                }
                return FileInfo;
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                FileInfo = null;
                return null;
            }
        }

        /// <summary>
        /// Three-way result: true when the unquoted reply parses to 1, false for any other number,
        /// null when the request fails or the reply is not a number.
        /// </summary>
        public bool? IsServiceAvailable()
        {
            try
            {
                var request = QuabevoGetOpenFlagRequestInfo.New();
                var result = request.Request();
                try
                {
                    long resultNum = long.Parse(result.Replace("\"", ""));
                    if (resultNum == 1)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                    string exMsg = string.Format("解析{0}失败!请求结果为：{1}",request.Url, result);
                    Exception exx=new Exception(exMsg);
                    throw (exx);
                }
               
                return false;
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the file contents from offset to the end and records BytesTotal and BytesSent.
        /// The stream is disposed after each read; a disposed FileStream reports CanRead false, so
        /// the next call reopens the file. An offset at or past the end, or any failure, gives an
        /// empty array.
        /// </summary>
        protected byte[] GetBytes(long offset)
        {
            try
            {
                if (FileStreamLocal == null || !FileStreamLocal.CanRead || !FileStreamLocal.CanSeek)
                    FileStreamLocal = new FileStream(FileInfo.FilePath, FileMode.Open, FileAccess.Read);

                BytesTotal = FileStreamLocal.Length;
                BytesSent = offset;

                FileStreamLocal.Seek(offset, SeekOrigin.Begin);

                if (offset > FileStreamLocal.Length)
                    return new byte[0];

                long size = FileStreamLocal.Length - offset;
                byte[] buffer = new byte[size];
                FileStreamLocal.Read(buffer, 0, (int)size);
                FileStreamLocal.Dispose();

                return buffer;
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                return new byte[0];
            }
        }

        /// <summary>
        /// Loads the whole file into memory and returns its CRC-32; a read failure yields the CRC
        /// of an empty array.
        /// </summary>
        protected long GetCrc32Local()
        {
            byte[] buffer = GetBytes(0);
            return (long)CRC.GetCRC32(buffer);
        }

        /// <summary>
        /// Query fragment with a token made from the SOA private key and the login name, followed
        /// by the login name.
        /// </summary>
        protected string GetLoginToke(string loginName)
        {
            return string.Format("_cw_=1&_sub_system_id_=quabevo.logon&_token_={0}&_un_={1}", SOACaller20.CreateToken(CoFuncHelper.SOAPrivateKey, loginName), loginName);
        }

        /// <summary>
        /// Appends the login fragment, simp=1, then each entry as key=value in Hashtable
        /// enumeration order, and trims the trailing '&amp;'. Example: one entry p=5 makes the URL
        /// end in &amp;simp=1&amp;p=5.
        /// </summary>
        protected string UrlCombine(string url, string loginName, Hashtable hash)
        {
            url = url + GetLoginToke(loginName) + "&simp=1&";

            foreach (var p in hash.Keys)
            {
                url = url + p + "=" + hash[p] + "&";
            }

            url = url.TrimEnd('&');

            return url;
        }

        /// <summary>
        /// Encodes the UTF-16 bytes as Base64 and writes '+' as %2B, since a raw '+' in a query
        /// string reads as a space; null or empty gives an empty string.
        /// </summary>
        public string ToBase64(string ori)
        {
            if (string.IsNullOrEmpty(ori)) return string.Empty;
            byte[] bytes = Encoding.Unicode.GetBytes(ori);
            return Convert.ToBase64String(bytes).Replace("+", "%2B");
        }

        /// <summary>
        /// Reverses ToBase64; null or empty input, and any decode failure after it is logged,
        /// return ori unchanged.
        /// </summary>
        public string FromBase64(string ori)
        {
            try
            {
                if (string.IsNullOrEmpty(ori)) return ori;
                string temp = ori.Replace("%2B", "+");
                byte[] bytes = Convert.FromBase64String(temp);
                return Encoding.Unicode.GetString(bytes);
            }
            catch (Exception ex)
            {
                SendErrorLog(new Exception(string.Format("ErrorString is {0}", ori), ex));
                return ori;
            }
            
        }

        /// <summary>
        /// Drops the first and last characters, e.g. "1" with its quotes becomes 1; strings shorter
        /// than two characters give an empty string.
        /// </summary>
        private static string SubStringEnds(string str)
        {
            if (str.Length < 2) return string.Empty;
            str = str.Substring(1);
            str = str.Remove(str.Length - 1);
            return str;
        }

        /// <summary>
        /// User and member ids are sent as 0 when FileInfo is null. Every failure here is
        /// swallowed, so it never throws back into the catch blocks that call it.
        /// </summary>
        public void SendErrorLog(Exception ex)
        {
            try
            {
                // Reports "VM" when any running process name contains QuabevoVM.
                string isServiceAlive = "Normal";

                var processes = System.Diagnostics.Process.GetProcesses();
                foreach (var process in processes)
                {
                    if (process.ProcessName.Contains("QuabevoVM"))
                        isServiceAlive = "VM";
                }

                QuabevoErrorLogInfo.New(FileInfo == null ? 0 : LoginStoring.UserId, FileInfo == null ? 0 : LoginStoring.MemberId, string.Empty, string.Format("CustomQuestionText:_CloudBackup_{0}\r\n{1}\r\n{2}", ex.ToString(), isServiceAlive, LogHelper.CurrentLogMessage), QuabevoErrorLogType.MainProgram, "", "").Request();
            }
            catch
            { }
        }
    }
}
