/*
 * Uploads a local backup file to the server in a resumable way. StartCloudWork asks the server for
 * the next version number to build the upload name, then asks how many bytes the server already
 * holds. PostData then sends the bytes GetBytes returns for that offset as an asynchronous
 * multipart POST through a WebClient. Progress and completion come back through WebClient events,
 * and on success a server-side check of the local CRC decides Success, Error or Cancel. On failure
 * ContinueTask asks for the offset again and resends, up to three retries, and TaskCancel cancels
 * the pending WebClient call and sets the shared cancel flag.
 */
using System;
using System.IO;
using System.Net;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.View.Home.Specific;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.Infrastructure.Specific
{
    /// <summary>
    /// 断点上传帮助类
    /// </summary>
    public class BreakPointUploadHelper : BreakPointTaskBase
    {
        /// <summary>
        /// 上传webclient
        /// </summary>
        private WebClient _webClient;
        /// <summary>
        /// 当前上传文件名
        /// </summary>
        private string _currentUploadName;

        /// <summary>
        /// 文件版本号
        /// </summary>
        private int _fileVersion;

        #region 构造函数

        /// <summary>
        /// 断点上传帮助类
        /// </summary>
        /// <param name="progressChangeAction">进度变化事件</param>
        /// <param name="completedAction">任务完成事件</param>
        public BreakPointUploadHelper(Action<int> progressChangeAction, Action<BreakPointTaskResult> completedAction)
            : base(progressChangeAction, completedAction)
        {
            //获取上传信息
            GetLastBackupInfo(QuabevoBackupFileType.UploadFile);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 发送信息
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>任务操作结果</returns>
        private BreakPointTaskResult PostData(byte[] data)
        {
            // A cancel is checked before a failed queue, so it reports Cancel even when queuing
            // also failed.
            var queued = QueueRequest();
            if (IsCancel) return BreakPointTaskResult.Cancel;
            if (!queued) return BreakPointTaskResult.Error;
            //设置http请求
            var requestInfo = QuabevoUploadV2RequestInfo.New(_currentUploadName, LoginStoring.UserId, LoginStoring.Token);
            var multiPart = new MultiPartParameter();
            // The body holds the form fields followed by the data as a part named "file".
            var buffer = multiPart.SetStringPart(requestInfo.FormData).SetFilePart("file", _currentUploadName, data).End();

            //创建webclient
            _webClient = new QuabevoWebClient(0);
            _webClient.Headers[HttpRequestHeader.ContentType] = multiPart.ContentType;
            _webClient.UploadDataCompleted += WebClientUploadDataCompleted;
            _webClient.UploadProgressChanged += WebClientUploadProgressChanged;
            _webClient.UploadDataAsync(new Uri(requestInfo.Url), "POST", buffer);

            return BreakPointTaskResult.Success;
        }

        /// <summary>
        /// web上传进度变化时
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">进度变化事件参数</param>
        private void WebClientUploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            // An empty file gives BytesTotal of 0, so progress is reported as complete
            // and no division by zero happens.
            if (BytesTotal == 0)
            {
                ProgressChangeAction(100);
                return;
            }
            // Adds BytesSent to this request's own e.BytesSent; for example, 4000 plus 3000 out of
            // a BytesTotal of 10000 reports 70.
            ProgressChangeAction((int)((e.BytesSent + BytesSent) * 100 / BytesTotal));
        }

        /// <summary>
        /// web上传数据完成时
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">web上传数据完成事件参数</param>
        private void WebClientUploadDataCompleted(object sender, UploadDataCompletedEventArgs e)
        {
            try
            {
                // A cancelled upload is reported at once, with no CRC check.
                if (e.Cancelled)
                {
                    CompletedAction(BreakPointTaskResult.Cancel);
                    return;
                }
                //如果上传失败，进行失败计数
                if (e.Error != null)
                {
                    // Same retry limit as the download: the fourth failure reports Error.
                    ReTryCount++;
                    if (ReTryCount > 3) CompletedAction(BreakPointTaskResult.Error);
                    else
                    {
                        // ContinueTask asks the server for its stored length again, so the resend
                        // starts where the server stopped.
                        var next = ContinueTask();
                        if (next != BreakPointTaskResult.Success) CompletedAction(next);
                    }
                    return;
                }

                //如果上传成功则进行CRC查询（服务器进行crc校验）
                var crc = GetCrc32Local();
                var check = CRCCheck(crc);
                // The stream is released before the result is reported.
                DisposeStream();
                //1：成功，0：失败，-1：已取消
                switch (check)
                {
                    case 0:
                        CompletedAction(BreakPointTaskResult.Error);
                        break;
                    case 1:
                        CompletedAction(BreakPointTaskResult.Success);
                        break;
                    case -1:
                        CompletedAction(BreakPointTaskResult.Cancel);
                        break;
                }

            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                DisposeStream();
                CompletedAction(BreakPointTaskResult.Error);
            }
        }

        /// <summary>
        /// CRC检查
        /// </summary>
        /// <param name="crc">本地crc</param>
        /// <returns>1：crc匹配，0：不匹配或失败，-1：已取消</returns>
        private int CRCCheck(long crc)
        {
            //封装服务器文件信息
            try
            {
                // The check carries the CRC, version and upload name together with the Base64
                // remarks, account and client details.
                var requestInfo = QuabevoValidateCrcRequestInfo.New(crc,
                    _fileVersion,
                    _currentUploadName,
                    ToBase64(FileInfo.Remarks),
                    LoginStoring.MemberId,
                    LoginStoring.UserId,
                    LoginStoring.Token,
                    Computer.ClientVersionNumber,
                    Computer.ClientId,
                    Computer.ComputerName,
                    Computer.MacAddress);

                var result = string.Empty;

                // The closure assigns result, which is read once StartTaskCannotCanel returns.
                var run = new Action<bool>(_ => { result = requestInfo.Request(20000); });
                StartTaskCannotCanel(run);
                // A cancel during the check overrides the server's answer.
                if (IsCancel) return -1;
                // Quotes are stripped, so "\"1\"" parses to 1; a reply that does not parse is
                // caught and returns 0, which means Error.
                return int.Parse(result.Replace("\"", ""));
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return 0;
            }
        }

        /// <summary>
        /// 获取服务器上已上传的数据长度
        /// </summary>
        /// <returns>已上传长度</returns>
        private long GetFileDataLength()
        {
            try
            {
                // Asks the server how many bytes it already holds under this upload name.
                var resultLength = QuabevoGetLengthRequestInfo.New(_currentUploadName, LoginStoring.Token)
                    .Request(0);
                long result;
                // A reply that does not parse leaves 0, and so does an exception below, so the
                // upload then starts from the beginning.
                long.TryParse(resultLength, out result);
                return result;
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return 0;
            }
        }

        /// <summary>
        /// 创建文件名
        /// </summary>
        /// <param name="fileNameLocal">本地文件名</param>
        /// <returns>上传文件名</returns>
        private string GenrateFileName(string fileNameLocal)
        {
            _fileVersion = GetDataVersion();
            // Builds "userId##version##localName", for example user 42, version 3 and "data.bak"
            // give "42##3##data.bak"; version 0 means failure and gives null.
            return _fileVersion == 0 ? null : $"{LoginStoring.UserId}##{_fileVersion}##{fileNameLocal}";
        }

        /// <summary>
        /// 获取备份文件版本号(该备份版本号指不同机器上进行的备份文件版本)
        /// </summary>
        /// <returns>备份文件的最新版本</returns>
        private int GetDataVersion()
        {
            try
            {
                var resultVersion = QuabevoGetLastVersionRequestInfo.New(LoginStoring.UserId, LoginStoring.Token)
                    .Request(0);
                int result;
                int.TryParse(resultVersion, out result);
                // Returns the latest version plus one: the reply "5" gives 6, and a reply that
                // does not parse gives 1; only an exception gives 0.
                return result + 1;
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return 0;
            }
        }

        /// <summary>
        /// 开始一个云操作
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="fileNamelocal">文件名</param>
        /// <returns>任务操作结果</returns>
        public override BreakPointTaskResult StartCloudWork(string filePath, string fileNamelocal)
        {
            // Runs the base setup before the local file is checked for existence.
            base.StartCloudWork(filePath, fileNamelocal);

            //检查本地文件是否存在
            if (!File.Exists(filePath)) return BreakPointTaskResult.Error;
            // Each new start gets a new version and name, whereas ContinueTask keeps the current
            // one.
            _currentUploadName = GenrateFileName(fileNamelocal);
            if (_currentUploadName == null) return BreakPointTaskResult.Error;
            // Called outside the try because it catches its own errors and returns 0.
            var offset = GetFileDataLength();
            BreakPointTaskResult result;
            try
            {
                //上传数据
                result = PostData(GetBytes(offset));
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return BreakPointTaskResult.Error;
            }
            finally
            {
                // GetBytes has already copied the data into the array, so the stream is released
                // whether or not PostData starts the upload.
                DisposeStream();
            }
            return result;
        }

        /// <summary>
        /// 继续任务
        /// </summary>
        /// <returns>任务操作结果</returns>
        public override BreakPointTaskResult ContinueTask()
        {
            // Clears the cancel flag and resends from the server's current length under the same
            // name and version.
            IsCancel = false;
            var offset = GetFileDataLength();
            BreakPointTaskResult result;
            try
            {
                //上传数据
                result = PostData(GetBytes(offset));
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return BreakPointTaskResult.Error;
            }
            finally
            {
                DisposeStream();
            }
            return result;
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public override void TaskCancel()
        {
            // CancelAsync makes the completion handler fire with Cancelled set, which reports
            // Cancel.
            if (_webClient != null)
                _webClient.CancelAsync();
            // The flag also stops PostData and CRCCheck if they run after this.
            IsCancel = true;
        }

        #endregion
    }
}
