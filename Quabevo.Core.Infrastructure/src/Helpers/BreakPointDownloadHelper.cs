/*
 * Downloads one file over HTTP in resumable pieces, with the final outcome reported through
 * callbacks. StartByUserId or ContinueTask measures the local file, GetData builds the request
 * with that length as the offset and hands the transfer to a background thread, and DownloadAsync
 * appends the received bytes. Once the full length has arrived, DownloadAsync checks the file
 * against the expected CRC and passes Success, Faild or Cancel to CompletedAction. Failures retry
 * through ContinueTask, which resumes from the bytes already written. TaskCancel only sets
 * IsCancel, which the read loop checks between chunks.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.Infrastructure.Helpers
{
    //断点下载类
    public class BreakPointDownloadHelper : BreakPointTaskBase
    {
        //因为异步的回调方法不能直接调用带out，ref的方法
        //所以添加这个方法作为异步调用方法
        private Action<string, long> _downloadAction;
        /// <summary>
        /// Expected checksum, copied from FileInfo.Crc in StartByUserId and compared with
        /// GetCrc32Local once the download reaches full length.
        /// </summary>
        private long _crc;

        /// <summary>
        /// 备份 按登陆名
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="userId"></param>
        /// <param name="memberId"></param>
        /// <param name="progressChangeAction"></param>
        /// <param name="completedAction"></param>
        public BreakPointDownloadHelper(string loginName, long userId, long memberId, Action<int> progressChangeAction, Action<BreakPointTaskResult> completedAction) : base(userId, memberId, progressChangeAction, completedAction)
        {
            //需要获得前次备份成功的信息
            GetLastBackupInfo(loginName, userId, memberId, QuabevoBackupFileType.byLoginAccount);
        }

        /// <summary>
        /// 下载 按UserId
        /// </summary>
        /// <param name="loginName"></param>
        /// <param name="userId"></param>
        /// <param name="memberId"></param>
        public BreakPointDownloadHelper(string loginName, long userId, long memberId) : base(userId, memberId)
        {
            //需要获得前次备份成功的信息
            GetLastBackupInfo(loginName, userId, memberId, QuabevoBackupFileType.byUserId);
        }

        /// <summary>
        /// 网络请求过后得到response
        /// 将请求放到线程即是异步请求操作
        /// </summary>
        /// <returns></returns>
        private BreakPointTaskResult GetData(long offset)
        {
            //queue request waiting for other request over
            var next = QueueRequest();
            // An offset of -1 means GetFileDataLength could not open the file, so only a stream
            // that was actually opened is disposed here.
            if ((IsCancel || !next) && offset != -1) DisposeStream();
            if (IsCancel) return BreakPointTaskResult.Cancel;

            if (!next || offset == -1) return BreakPointTaskResult.Faild;
            var serverUrl = string.Format("{0}quabevo_clt/download_v2?", RemoteUrl);
            // Clears the flag before a new transfer so the read loop does not stop at once.
            IsCancel = false;
            var para = new Hashtable { { "userId", FileInfo.UserId }, { "offset", offset } };
            serverUrl = UrlCombine(serverUrl, FileInfo.LoginName, para);
            //async net request so as not blocking ui.make the time faster
            if (_downloadAction == null)
                _downloadAction = DownloadAsync;
            // The returned Success only means the thread started; the real result arrives later
            // through CompletedAction. A background thread does not keep the process alive on
            // exit.
            var myThread = new Thread(() => _downloadAction(serverUrl, offset)) { IsBackground = true };
            myThread.Start();
            return BreakPointTaskResult.Success;
        }

        /// <summary>
        /// 网络请求完成后 开始读取下载流操作，
        /// 此操作是异步，不能直接return 任何值。
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <param name="offset"></param>
        private void DownloadAsync(string serverUrl, long offset)
        {
            try
            {
                HttpWebResponse response = null;
                StartTaskCannotCanel(delegate
                {
                    var request = (HttpWebRequest) WebRequest.Create(serverUrl);
                    response = (HttpWebResponse) request.GetResponse();
                });

                // Counts from the resume offset, so progress and the completeness check cover the
                // whole file, not just this response.
                var currentLength = offset;
                var responseStream = response.GetResponseStream();
                try
                {
                    var bytes = new byte[10240];
                    int dataLeng;
                    while (responseStream != null && (!IsCancel && (dataLeng = responseStream.Read(bytes, 0, bytes.Length)) > 0))
                    {
                        currentLength += dataLeng;
                        FileStreamLocal.Write(bytes, 0, dataLeng);
                        // For example, with offset 500 and ContentLength 1500, after 500 more
                        // bytes currentLength is 1000 and progress is 1000*100/2000 = 50.
                        ProgressChangeAction((int) ((currentLength*100)/(offset + response.ContentLength)));
                        FileStreamLocal.Flush();
                    }
                    StartTaskCannotCanel(delegate
                    {
                        //如果下载完毕，则判断下载文件是否合法
                        if (currentLength == offset + response.ContentLength)
                        {
                            var localCrc = GetCrc32Local();

                            //if file not legal, delete it and return error
                            try
                            {
                                // A mismatched file is deleted so the next attempt starts from
                                // zero rather than resuming corrupt data.
                                if (localCrc != _crc)
                                    File.Delete(FileInfo.FilePath);
                            }
                            catch (Exception ex)
                            {
                                SendErrorLog(ex);
                            }

                            CompletedAction(localCrc == _crc
                                ? BreakPointTaskResult.Success
                                : BreakPointTaskResult.Faild);
                        }
                        else
                        {
                            // Partial data stays on disk, so a later ContinueTask can resume from
                            // it.
                            CompletedAction(IsCancel ? BreakPointTaskResult.Cancel : BreakPointTaskResult.Faild);
                        }
                    });
                    //关闭读取文件流
                }
                finally
                {
                    if (responseStream != null) responseStream.Dispose();
                }
                        
                //关闭文件流，防止占用文件
                DisposeStream();
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                DisposeStream();
                // Each exception bumps the shared counter; after it exceeds 3 the task reports
                // failure instead of resuming again.
                ReTryCount++;
                if (ReTryCount > 3)
                    CompletedAction(BreakPointTaskResult.Faild);    
                else
                {
                    // ContinueTask reopens the file at its current length, so the retry requests
                    // only the missing bytes.
                    var retryResult = ContinueTask(); // try again
                    if (retryResult != BreakPointTaskResult.Success)
                        CompletedAction(retryResult);
                }
            }
        }


        /// <summary>
        /// 本地已下载文件的长度,打开失败时返回-1
        /// </summary>
        /// <returns></returns>
        private long GetFileDataLength()
        {
            try
            {
                FileStreamLocal = new FileStream(FileInfo.FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                // The stream opens at position 0, so seeking Length from Current moves to the end
                // and later writes append.
                FileStreamLocal.Seek(FileStreamLocal.Length, SeekOrigin.Current);
                return FileStreamLocal.Length;
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                return -1;
            }
        }

        public override BreakPointTaskResult StartByUserId(string filePath, string fileNamelocal)
        {
            if (FileInfo == null) return BreakPointTaskResult.Faild;
            //断点下载从单个文件入手，所以filePath为最后要生成的文件名，fileNameLocal从配置文件读取
            base.StartByUserId(filePath, fileNamelocal);
            // Backslash-joined, so FilePath must hold the directory before this line.
            FileInfo.FilePath = FileInfo.FilePath + "\\" + FileInfo.FileName;
            _crc = FileInfo.Crc;
            //file length from byteCount
            try
            {
                return GetData(GetFileDataLength());
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                return BreakPointTaskResult.Faild;
            }
        }

        /// <summary>
        /// Resets IsCancel so a cancelled or failed task can resume from the bytes already on disk.
        /// </summary>
        public override BreakPointTaskResult ContinueTask()
        {
            IsCancel = false;
            try
            {
                return GetData(GetFileDataLength());
            }
            catch (Exception ex)
            {
                SendErrorLog(ex);
                return BreakPointTaskResult.Faild;
            }
        }

        /// <summary>
        /// Takes effect only when the read loop next checks the flag or GetData runs, so the
        /// current chunk still finishes.
        /// </summary>
        public override void TaskCancel()
        {
            IsCancel = true;
        }
    }
}
