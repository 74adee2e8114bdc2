/*
 * Downloads a backup file from the server into a local file, resuming from whatever length is
 * already on disk. StartCloudWork and ContinueTask open the local file through GetFileDataLength,
 * use its length as the offset, and GetData sends that offset in the request and starts a
 * background thread running DownloadAsync. DownloadAsync posts a multipart form, appends the
 * response body to the shared FileStreamLocal, and reports percentage progress. When the expected
 * total length arrives, it compares a local CRC with _crc and reports the result through
 * CompletedAction. Exceptions are retried through ContinueTask up to three times, while
 * DownLoadDataSync is a separate blocking path that writes the whole response into a new file.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.View.Home.Specific;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.Infrastructure.Specific
{
    /// <summary>
    /// 断点下载帮助类
    /// </summary>
    public class BreakPointDownloadHelper : BreakPointTaskBase
    {
        /// <summary>
        /// 下载委托
        /// </summary>
        private Action<string, NameValueCollection, long> _downloadAction;
        /// <summary>
        /// 下载crc验证值
        /// </summary>
        private long _crc;

        #region 构造函数

        /// <summary>
        /// 断点下载帮助类
        /// </summary>
        /// <param name="progressChangeAction">进度变化事件</param>
        /// <param name="completedAction">任务完成事件</param>
        public BreakPointDownloadHelper(Action<int> progressChangeAction, Action<BreakPointTaskResult> completedAction)
            : base(progressChangeAction, completedAction)
        {
            //获取下载信息
            GetLastBackupInfo(QuabevoBackupFileType.DownloadFile);
        }

        /// <summary>
        /// 断点下载帮助类
        /// </summary>
        public BreakPointDownloadHelper()
        {
            //获取下载信息
            GetLastBackupInfo(QuabevoBackupFileType.GetInfo);
        }

        #endregion

        #region 方法

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="offset">偏移量</param>
        /// <returns>任务操作结果</returns>
        private BreakPointTaskResult GetData(long offset)
        {
            // A cancel or a failed queue releases the stream opened by GetFileDataLength, unless
            // offset is -1: that value means opening the file failed, so there is no new stream to
            // release.
            var queued = QueueRequest();
            if ((IsCancel || !queued) && offset != -1) DisposeStream();
            // Cancel is checked before the error cases, so a cancelled request that also failed to
            // queue reports Cancel.
            if (IsCancel) return BreakPointTaskResult.Cancel;
            if (!queued || offset == -1) return BreakPointTaskResult.Error;

            // The request carries the resume offset; DownloadAsync treats the response length as
            // the bytes that follow this offset.
            var requestInfo = QuabevoDownloadV2RequestInfo.New(offset, LoginStoring.UserId, LoginStoring.Token);
            // Clears any earlier cancel so the new download loop does not stop at once.
            IsCancel = false;

            // The delegate is assigned once and reused by every later resume.
            if (_downloadAction == null) _downloadAction = DownloadAsync;

            //开启下载线程
            var thread = new Thread(() => _downloadAction(requestInfo.Url, requestInfo.FormData, offset)) { IsBackground = true };
            // Success here only means the thread was started; the final outcome arrives later
            // through CompletedAction.
            thread.Start();
            return BreakPointTaskResult.Success;
        }

        /// <summary>
        /// 异步数据下载
        /// </summary>
        /// <param name="serverUrl">下载地址</param>
        /// <param name="data">参数</param>
        /// <param name="offset">偏移量</param>
        private void DownloadAsync(string serverUrl, NameValueCollection data, long offset)
        {
            // Any exception from the request, the read or the file write lands in the retry path
            // below.
            try
            {
                HttpWebResponse response = null;
                // The closure fills response, which the code reads as soon as StartTaskCannotCanel
                // returns.
                Action<bool> sendRequest = _ =>
                {
                    //创建请求包
                    var multiPart = new MultiPartParameter();
                    var request = (HttpWebRequest)WebRequest.Create(serverUrl);
                    request.Method = "POST";
                    request.ContentType = multiPart.ContentType;
                    // The form body is built from the request's FormData before the request stream
                    // is opened.
                    var buffer = multiPart.SetStringPart(data).End();
                    var stm = request.GetRequestStream();

                    stm.Write(buffer, 0, buffer.Length);
                    stm.Close();

                    //开启请求
                    response = (HttpWebResponse)request.GetResponse();
                };
                StartTaskCannotCanel(sendRequest);
                // currentLength counts bytes in the whole file, not only in this response, so it
                // starts at the resume offset.
                long currentLength = offset;

                using (var stream = response.GetResponseStream())
                {
                    var responseBuffer = new byte[1024 * 10];
                    int read;
                    // Cancel is checked before each read, so after TaskCancel at most the chunk
                    // already being read is written.
                    while (stream != null && !IsCancel && (read = stream.Read(responseBuffer, 0, responseBuffer.Length)) > 0)
                    {
                        currentLength += read;
                        //储存下载文件
                        FileStreamLocal.Write(responseBuffer, 0, read);
                        // Worked example: with offset 4000 and ContentLength 6000, after 3000
                        // bytes currentLength is 7000, so 7000*100/10000 gives 70; the math is
                        // done in long before the cast.
                        ProgressChangeAction(
                            (int)(currentLength * 100 / (offset + response.ContentLength)));
                        // Each chunk is flushed, so the file length that the next resume reads as
                        // its offset matches the bytes written.
                        FileStreamLocal.Flush();
                    }

                    //进行是否下载成功检查
                    Action<bool> run = _ =>
                    {
                        //crc校验
                        if (currentLength == offset + response.ContentLength)
                        {
                            // The CRC is computed only when the file reached its full expected
                            // length.
                            var crc = GetCrc32Local();
                            try
                            {
                                // A file whose CRC does not match is deleted; a failed delete is
                                // only logged, and the result is still Error.
                                if (crc != _crc)
                                    File.Delete(FileInfo.FilePath);
                            }
                            catch (Exception e)
                            {
                                SendErrorLog(e);
                            }
                            //检查是否完成下载
                            CompletedAction(crc == _crc
                                ? BreakPointTaskResult.Success
                                : BreakPointTaskResult.Error);

                        }
                        else
                        {
                            // A short read without a cancel is reported as Error and is not
                            // retried, because no exception was raised.
                            CompletedAction(IsCancel ? BreakPointTaskResult.Cancel : BreakPointTaskResult.Error);
                        }
                    };
                    // The completion check also runs through StartTaskCannotCanel, after the loop
                    // has ended.
                    StartTaskCannotCanel(run);
                }
                // The file stream is released once the result has been reported.
                DisposeStream();
            }
            catch (Exception ex)
            {
                // The stream is released before retrying because ContinueTask opens the file
                // again.
                SendErrorLog(ex);
                DisposeStream();
                // ReTryCount goes up on each exception; once it passes 3 (the fourth failure),
                // Error is reported instead of another retry.
                ReTryCount++;
                if (ReTryCount > 3) CompletedAction(BreakPointTaskResult.Error);
                else
                {
                    // A Success from ContinueTask means a new thread is running and will report
                    // for itself, so only a failure or cancel is reported here.
                    var next = ContinueTask();
                    if (next != BreakPointTaskResult.Success) CompletedAction(next);
                }
            }
        }

        /// <summary>
        /// 打开本地文件并获取已下载的数据长度
        /// </summary>
        /// <returns>已下载长度，失败时为-1</returns>
        private long GetFileDataLength()
        {
            //创建文件流
            try
            {
                // OpenOrCreate keeps any partial data from an earlier attempt, or creates an empty
                // file on the first run.
                FileStreamLocal = new FileStream(FileInfo.FilePath, FileMode.OpenOrCreate,
                                                 FileAccess.ReadWrite);
                // Moves to the end so new chunks are appended; for example, a 4000-byte partial
                // file gives offset 4000.
                FileStreamLocal.Seek(FileStreamLocal.Length, SeekOrigin.Current);
                return FileStreamLocal.Length;
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return -1;
            }
        }

        /// <summary>
        /// 开始一个云操作(下载云端数据)
        /// </summary>
        /// <param name="filePath">文件存储路径</param>
        /// <param name="fileNamelocal">文件存储名</param>
        /// <returns>任务操作结果</returns>
        public override BreakPointTaskResult StartCloudWork(string filePath, string fileNamelocal)
        {
            //如果没有下载信息则直接退出
            if (FileInfo == null) return BreakPointTaskResult.Error;

            base.StartCloudWork(filePath, fileNamelocal);

            // Turns the stored folder into the full file path, which GetFileDataLength and the CRC
            // delete then use.
            FileInfo.FilePath = FileInfo.FilePath + @"\" + FileInfo.FileName;
            // Keeps the expected CRC from the backup info for the check once the download ends.
            _crc = FileInfo.Crc;

            //下载任务处理
            BreakPointTaskResult result;
            try
            {
                // If opening the file fails, the -1 offset is passed on, and GetData turns it into
                // Error.
                result = GetData(GetFileDataLength());
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return BreakPointTaskResult.Error;
            }
            return result;
        }

        /// <summary>
        /// 同步下载
        /// </summary>
        /// <param name="filePath">下载路径</param>
        /// <param name="fileName">文件名称</param>
        /// <returns>下载结果</returns>
        public bool DownLoadDataSync(string filePath, string fileName)
        {
            // Any exception, including a failed request or file write, makes the method return
            // false.
            try
            {
                //如果文件夹无法写入则退出
                if (!SystemHelper.CheckCanWrite(filePath)) return false;

                //下载设置
                var requestInfo = QuabevoDownloadV2RequestInfo.New(0, LoginStoring.UserId, LoginStoring.Token);

                //创建请求包
                var multiPart = new MultiPartParameter();
                var buffer = multiPart.SetStringPart(requestInfo.FormData).End();
                var request = (HttpWebRequest)WebRequest.Create(requestInfo.Url);
                request.Method = "POST";
                request.ContentType = multiPart.ContentType;
                var stm = request.GetRequestStream();
                stm.Write(buffer, 0, buffer.Length);
                stm.Close();

                //进行数据回写
                var response = (HttpWebResponse)request.GetResponse();
                // FileMode.Create below overwrites any existing file of this name.
                var fileFullName = Path.Combine(filePath, fileName);
                using (var fileStream = new FileStream(fileFullName, FileMode.Create))
                using (var stream = response.GetResponseStream())
                {
                    var responseBuffer = new byte[1024 * 10];
                    int read;
                    while (stream != null && ((read = stream.Read(responseBuffer, 0, responseBuffer.Length)) > 0))
                    {
                        fileStream.Write(responseBuffer, 0, read);
                    }
                }
                // The version is the part after the first '_' with 'v' removed: "backup_v12_x"
                // gives "12"; a name without '_' throws and returns false.
                FileHelper.WriteBuRecentlyLog(fileFullName, fileName.Split('_')[1].Replace(@"v", ""), @"1");
            }
            catch (Exception)
            {

                return false;
            }
            return true;
        }

        /// <summary>
        /// 继续上次操作
        /// </summary>
        /// <returns>任务操作结果</returns>
        public override BreakPointTaskResult ContinueTask()
        {
            // Resumes from the current local file length without resetting ReTryCount.
            IsCancel = false;
            BreakPointTaskResult result;
            try
            {
                result = GetData(GetFileDataLength());
            }
            catch (Exception e)
            {
                SendErrorLog(e);
                return BreakPointTaskResult.Error;
            }
            return result;
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        public override void TaskCancel()
        {
            // Only sets the flag; GetData and the read loop in DownloadAsync check it, so a
            // request that is already blocking is not interrupted.
            IsCancel = true;
        }

        #endregion
    }
}
