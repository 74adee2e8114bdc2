/*
 * Backs up the local SQLite database and the custom print templates after login, and syncs them
 * with a cloud service. A VIP sub-account's database and template folders are only moved into a
 * timestamped backup folder. For other accounts, the local database's last update time is compared
 * with the server's latest backup. The newer side wins: the local data is zipped and uploaded
 * through Local.PrepareZip and Uploader, or the server copy is downloaded. In every case the local
 * database is then deleted, and CustomPrintTemplate reconciles each module's templates with the
 * server. A failure is reported through LogError, and the user is logged out.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using ICSharpCode.SharpZipLib.Zip;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Home;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using JsonConvertHelper = Quabevo.Core.Common.SOACaller.JsonConvertHelper;

namespace Quabevo.View
{
    public class AutoUpload
    {
        /// <summary>
        /// All members are static, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private AutoUpload() { }
        /// <summary>
        /// If the server's latest backup file name starts with this string, it counts as having no
        /// real backup, and the local database is uploaded without first downloading anything.
        /// </summary>
        private static readonly string _initBackupVersionInServer = "abizdb_v3.10.15.11";
        /// <summary>
        /// Server templates whose path starts with this prefix are never deleted or overwritten by
        /// the template sync in UploadAndBackup.
        /// </summary>
        private static readonly string _ffsPathPrefix = "ffs";

        /// <summary>
        /// Entry point of the sync. Nothing happens before a successful login. Both branches put
        /// what they displace under one backup folder named by the current time, so each run gets
        /// its own folder at one-second resolution.
        /// </summary>
        public static void Upload()
        {
            if (!LoginStoring.IsLoginSuccess)
            {
                return;//试用
            }
            // The folder is not created here; each step creates it only when it has something to
            // put in it.
            var backupDir = Path.Combine(UrlHelper.MyDocumentPath, "SollaTra", "QuabevoCaigouSimp_Backup_Online", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            var dbFilePath = Path.Combine(UrlHelper.DocumentPath, @"QuabevoData\Quabevo.db3");
            // A VIP sub-account uploads nothing. The database and the template folders are moved,
            // not copied, so the client continues without local data. A remark file records which
            // case produced the backup folder.
            if (LoginStoring.IsVipSubAccount)
            {
                if (File.Exists(dbFilePath))
                {
                    if (!Directory.Exists(backupDir))
                    {
                        Directory.CreateDirectory(backupDir);
                    }
                    File.Move(dbFilePath, Path.Combine(backupDir, "Quabevo.db3"));
                }
                CustomPrintTemplate.MoveDirs(backupDir);
                // If there was no database and no template folder, the backup folder was never
                // created, and no remark file is written.
                if (Directory.Exists(backupDir))
                {
                    File.Create(Path.Combine(backupDir, "vip_sub_account_just_back_local.remark"));
                }
            }
            else
            {
                // The database sync runs before the template sync, and an exception in either one
                // skips the rest. The last callback receives the exception; when it is non-null,
                // the failure is logged, shown, and followed by logout and the login dialog.
                ViewManager.ShowLoading("正在同步，请稍后...", () =>
                {
                    // The bool result is not used here.
                    UploadDbWhenLocalDbNewer(backupDir, dbFilePath);
                    CustomPrintTemplate.UploadAndBackup(backupDir);
                    return true;
                }, null, exception =>
                {
                    if (exception != null)
                    {
                        LogError("online_auto_upload_fail", exception);
                        MessageDialogView.ShowError(Application.Current.MainWindow, "获取云端数据失败，请重新登录或者咨询客服人员（QQ群：123456789）", MessageDialogButton.OK);
                        LoginStoring.Logout();
                        ViewManager.ShowDialog<ILoginViewModel>();
                    }
                });
            }
        }

        /// <summary>
        /// Returns false only when there is no local database. Otherwise the database is first
        /// copied into the backup folder, and the call returns true after deleting the local
        /// database in each of three cases. First: no upload file is prepared, or the server only
        /// has the initial backup, so the database is uploaded. Second: the server is at least as
        /// new, so only the download is kept. Third: the local data is newer, so the database is
        /// downloaded and also uploaded.
        /// </summary>
        private static bool UploadDbWhenLocalDbNewer(string backupDir, string dbFilePath)
        {
            if (!File.Exists(dbFilePath)) { return false; }

            if (!Directory.Exists(backupDir))
            {
                Directory.CreateDirectory(backupDir);
            }

            // Read before anything is copied or deleted. A null value means the update time is
            // unknown, and that later counts as the server being newer.
            var localDbModifyTime = ClassFactory.GetInstance<IStatisticCountRepository>().GetLastUpdateTime();
            // Both queries use the same reply format: this one asks for the DownloadFile type, and
            // PrepareBackupFile asks for the UploadFile type.
            var serverBackupInfo = Downloader.GetLastBackupInfo();
            File.Copy(dbFilePath, Path.Combine(backupDir, "Quabevo.db3"));

            var preparedBackupInfo = Downloader.PrepareBackupFile();
            // Example: if the server's latest file name starts with the initial version string,
            // the local data is uploaded even when its time is older.
            if (string.IsNullOrWhiteSpace(preparedBackupInfo.FileName) || serverBackupInfo.FileName.StartsWith(_initBackupVersionInServer))
            {
                Uploader.Upload(preparedBackupInfo);
                File.Create(Path.Combine(backupDir, "no_backup_in_server_just_upload.remark"));
                // A failed delete is only logged (see DeleteDb), so the sync still counts as done.
                Local.DeleteDb(dbFilePath);
                return true;
            }

            // The server copy is saved next to the local copy in the backup folder before the
            // times are compared, so both versions are kept whichever side wins.
            Downloader.DownLoad(backupDir, preparedBackupInfo.FileName);

            // The comparison is inclusive. For example, a local update at 10:00 and a server
            // backup at 10:00 count as the server being newer, so nothing is uploaded.
            var isSeverNewer = !localDbModifyTime.HasValue || serverBackupInfo.BackupTime >= localDbModifyTime.Value;
            if (isSeverNewer)
            {
                File.Create(Path.Combine(backupDir, "cloud_newer_just_download.remark"));
                Local.DeleteDb(dbFilePath);
                return true;
            }

            // The local data is newer, so a fresh zip is uploaded; the downloaded server copy
            // stays in the backup folder as well.
            Uploader.Upload(preparedBackupInfo);
            File.Create(Path.Combine(backupDir, "local_newer_download_upload.remark"));
            Local.DeleteDb(dbFilePath);//下次开启客户端时会自动下载
            return true;
        }

        /// <summary>
        /// Server queries for backup information, and the download of the backup file.
        /// </summary>
        public class Downloader
        {
            /// <summary>
            /// post请求
            /// </summary>
            public static void DownLoad(string backupDir, string fileName)
            {
                // The request body holds only the form fields built from the user id and token;
                // fileName is used only to name the local file.
                var downloadInfo = QuabevoDownloadV2RequestInfo.New(0, LoginStoring.UserId, LoginStoring.Token);
                var requestFormatter = new MultiPartParameter();
                byte[] formdata = requestFormatter.SetStringPart(downloadInfo.FormData).End();
                var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(downloadInfo.Url);
                request.Method = "POST";
                request.ContentType = requestFormatter.ContentType;
                var stream = request.GetRequestStream();
                stream.Write(formdata, 0, formdata.Length);
                stream.Close();

                var response = (System.Net.HttpWebResponse)request.GetResponse();
                // The server name gets a "_server" suffix, so "a.db" is saved as "a_server.db" and
                // cannot clash with the plain "Quabevo.db3" copy.
                var localDbFilePath = Path.Combine(backupDir, Path.GetFileNameWithoutExtension(fileName) + "_server" + Path.GetExtension(fileName));

                // A file left by an earlier run with the same name is replaced.
                if (File.Exists(localDbFilePath))
                {
                    File.Delete(localDbFilePath);
                }
                using (FileStream fileStream = new FileStream(localDbFilePath, FileMode.Create))
                {
                    using (var svrResponseStream = response.GetResponseStream())
                    {
                        // Copies in 10 KB chunks. A null response stream leaves an empty file.
                        byte[] bytes = new byte[10 * 1024];
                        int n;
                        while (svrResponseStream != null && (n = svrResponseStream.Read(bytes, 0, bytes.Length)) > 0)
                        {
                            fileStream.Write(bytes, 0, n);
                        }
                    }
                }
            }

            /// <summary>
            /// Latest backup on the server, whose time is compared with the local update time.
            /// </summary>
            public static QuabevoBackupInfo GetLastBackupInfo()
            {
                return GetLastBackupInfo(QuabevoBackupFileType.DownloadFile);
            }

            /// <summary>
            /// File information for the upload step; an empty FileName makes
            /// UploadDbWhenLocalDbNewer upload without downloading.
            /// </summary>
            public static QuabevoBackupInfo PrepareBackupFile()
            {
                return GetLastBackupInfo(QuabevoBackupFileType.UploadFile);
            }

            /// <summary>
            /// Parses the reply by removing all quotes, collapsing "##" to "#", and splitting on
            /// '#'. Field 3 is parsed as a long; field 2 and the decoded field 4 fill the other
            /// arguments. Example: "a##b##c.db##123##" becomes ["a","b","c.db","123",""], giving
            /// 123, "c.db" and "". An empty reply gives (0, "", null). A null reply, fewer than
            /// five fields, a non-numeric field 3 or bad base64 each end in the wrapping exception,
            /// which carries the URL and the raw reply.
            /// </summary>
            private static QuabevoBackupInfo GetLastBackupInfo(QuabevoBackupFileType backupFileTypetype)
            {
                var requestInfo = QuabevoGetLastFileNameRequestInfo.New(
                    backupFileTypetype,
                    RegistryHelper.RegistryInfo.Version,
                    LoginStoring.UserId,
                    LoginStoring.Token
                    );

                var json = requestInfo.Request(300000);
                try
                {
                    var jsonConverted = json.Replace("\"", "");
                    if (!string.IsNullOrEmpty(jsonConverted))
                    {
                        var arr = jsonConverted.Replace("##", "#").Split('#');
                        var info = new QuabevoBackupInfo(long.Parse(arr[3]), arr[2], FromBase64(arr[4]));
                        return info;
                    }
                    return new QuabevoBackupInfo(0, "", null);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("解析失败{0}!请求结果为：{1}", requestInfo.Url, json), e);
                }
            }

            /// <summary>
            /// Reverses Uploader.ToBase64: "%2B" is turned back into '+', and the bytes are read as
            /// UTF-16LE text. A null or empty input is returned unchanged.
            /// </summary>
            private static string FromBase64(string ori)
            {
                if (string.IsNullOrEmpty(ori)) return ori;

                string converted = ori.Replace("%2B", "+");
                byte[] bytes = Convert.FromBase64String(converted);
                return System.Text.Encoding.Unicode.GetString(bytes);
            }
        }

        /// <summary>
        /// 上传本地备份文件
        /// </summary>
        public class Uploader
        {
            /// <summary>
            /// The steps run in order: zip the data folder, take the zip's CRC, ask for the next
            /// data version, name the upload, send it, and let the server confirm the CRC. For
            /// example, user 42 with server version 7 and zip "x.db" uploads "42##8##x.db". Any
            /// step that fails throws, and the remaining steps are skipped.
            /// </summary>
            public static void Upload(QuabevoBackupInfo backupInfo)
            {
                string fileName, filePath;
                AutoUpload.Local.PrepareZip(out fileName, out filePath);
                var localCrc = SystemHelper.GetCrcCodeFromFile(filePath);
                var fileVersion = GetDataVersion();
                var uploadFileName = GenrateFileName(fileVersion, fileName);
                UploadFile(filePath, uploadFileName);
                // The remark names this computer. Validate sends it base64-encoded.
                var remark = string.Format("在电脑“{0}”上由在线版自动备份。", SysHelper.ComputerName);
                Validate(localCrc, fileVersion, uploadFileName, remark);
            }

            /// <summary>
            /// The queue check comes first; if it throws, nothing is sent.
            /// </summary>
            private static void UploadFile(string localFilePath, string uploadFileName)
            {
                QueueRequest();
                var uploadInfo = QuabevoUploadV2RequestInfo.New(
                    uploadFileName,
                    LoginStoring.UserId,
                    LoginStoring.Token
                    );

                var dataFormatter = new MultiPartParameter();
                var byteData = FileHelper.GetBytes(localFilePath);
                // The form fields come first, then the file bytes in a part named "file" under the
                // upload name.
                var data = dataFormatter.SetStringPart(uploadInfo.FormData).SetFilePart("file", uploadFileName, byteData).End();

                using (var webClient = new QuabevoWebClient(0))
                {
                    webClient.Headers[System.Net.HttpRequestHeader.ContentType] = dataFormatter.ContentType;
                    webClient.UploadData(new Uri(uploadInfo.Url), "POST", data);
                }
            }

            /// <summary>
            /// The server must answer with the JSON string "1" for this file name, version and CRC.
            /// Any other answer throws with the raw JSON, and that error reaches Upload's error
            /// callback.
            /// </summary>
            private static void Validate(long localCrc, int fileVersion, string uploadFileName, string remark)
            {
                var verifyInfo = QuabevoValidateCrcRequestInfo.New(
                    localCrc,
                    fileVersion,
                    uploadFileName,
                    ToBase64(remark),
                    LoginStoring.MemberId,
                    LoginStoring.UserId,
                    LoginStoring.Token,
                    Computer.ClientVersionNumber,
                    Computer.ClientId,
                    Computer.ComputerName,
                    Computer.MacAddress
                    );
                var verifyJson = verifyInfo.Request(20000);
                var verifyResult = JsonConvertHelper.DeserializeObject<string>(verifyJson);
                if (verifyResult != "1")
                {
                    throw new Exception("校验crc失败: json=" + verifyJson);
                }
            }

            /// <summary>
            /// Polls at most four times and goes ahead only when the parsed number is exactly 1. A
            /// reply that cannot be parsed reads as 0 and means wait. The loop sleeps 5 s after
            /// every failed poll, including the fourth, so failing takes about 20 s of sleep before
            /// the exception.
            /// </summary>
            private static void QueueRequest()
            {
                int tryCount = 0;
                while (tryCount++ < 4)
                {
                    var queueInfo = QuabevoGetOnlineNumRequestInfo.New(LoginStoring.UserId, LoginStoring.Token);
                    var result = queueInfo.Request(0);
                    long onLineNum;
                    long.TryParse(SubStringEnds(result), out onLineNum);
                    if (onLineNum == 1)
                    {
                        return;
                    }
                    System.Threading.Thread.Sleep(5000);
                }

                throw new Exception("排队失败");
            }

            /// <summary>
            /// "##" separates user id, version and zip name, the same separator GetLastBackupInfo
            /// collapses when it splits server names.
            /// </summary>
            private static string GenrateFileName(int fileVersion, string fileName)
            {
                return string.Format("{0}##{1}##{2}", LoginStoring.UserId, fileVersion, fileName);
            }

            /// <summary>
            /// A reply that cannot be parsed counts as version 0, so the upload becomes version 1.
            /// </summary>
            private static int GetDataVersion()
            {
                var lastVersionReqInfo = QuabevoGetLastVersionRequestInfo.New(LoginStoring.UserId, LoginStoring.Token);
                var result = lastVersionReqInfo.Request(0);
                int lastVersion;
                int.TryParse(result, out lastVersion);
                var fileVersion = lastVersion + 1;
                return fileVersion;
            }

            /// <summary>
            /// Drops the first and last characters, such as the quotes around a JSON number:
            /// "\"1\"" becomes "1". Input shorter than two characters gives an empty string.
            /// </summary>
            private static string SubStringEnds(string str)
            {
                if (str.Length < 2)
                    return string.Empty;
                str = str.Substring(1);
                str = str.Remove(str.Length - 1);
                return str;
            }

            /// <summary>
            /// Encodes UTF-16LE bytes and escapes '+' as "%2B" so it survives as a form value;
            /// FromBase64 reverses this. A null or empty input gives an empty string.
            /// </summary>
            private static string ToBase64(string ori)
            {
                if (string.IsNullOrEmpty(ori)) return string.Empty;

                var y = System.Text.Encoding.Unicode.GetBytes(ori);
                return Convert.ToBase64String(y).Replace("+", "%2B");
            }
        }

        /// <summary>
        /// Syncs the custom print templates of four modules with the server. Afterwards, every
        /// template folder is moved into the backup folder and removed.
        /// </summary>
        public class CustomPrintTemplate
        {
            private static readonly string Ext = ".xml";
            /// <summary>
            /// Only these modules' template folders are synced or moved.
            /// </summary>
            private static readonly ModuleType[] MainModules = new[] { ModuleType.OutView, ModuleType.SalesOrderView, ModuleType.IndividualCurrentStockView, ModuleType.InView };
            /// <summary>
            /// These main folders hold templates for several server modules; each listed module is
            /// synced on its own against the same folder's files.
            /// </summary>
            private static readonly Dictionary<ModuleType, ModuleType[]> SubModules = new Dictionary<ModuleType, ModuleType[]>
            {
                { ModuleType.IndividualCurrentStockView,new [] { ModuleType.IndividualCurrentStockView,ModuleType.MaterialView} },
                { ModuleType.InView,new [] { ModuleType.InView,ModuleType.CancelGetingMVoucherView,ModuleType.QXDocumentView,ModuleType.ZJDocumentView} }
            };
            /// <summary>
            /// For each existing module folder, every sub-module is synced, and the handled files
            /// are collected once each. Handled files are then moved to
            /// Template_Uploaded\&lt;module&gt;, all other files to Template\&lt;module&gt;, and
            /// the folder is deleted. A sync error throws and stops all later modules; a move or
            /// delete error is swallowed for that module only.
            /// </summary>
            public static void UploadAndBackup(string backupDir)
            {
                foreach (var mainModule in MainModules)
                {
                    var movedFiles = new List<string>();
                    var templatepath = UrlHelper.GetTemplatepath(mainModule.ToString());
                    if (Directory.Exists(templatepath))
                    {
                        if (!SubModules.ContainsKey(mainModule))
                        {
                            List<string> listOfOne;
                            UploadAndBackup(templatepath, mainModule, mainModule, out listOfOne);
                            listOfOne.ForEach(r => AddWhenNoExist(r, movedFiles));
                        }
                        else
                        {
                            var modulelist = SubModules[mainModule];
                            foreach (var module in modulelist)
                            {
                                List<string> listOfOne;
                                UploadAndBackup(templatepath, mainModule, module, out listOfOne);
                                listOfOne.ForEach(r => AddWhenNoExist(r, movedFiles));
                            }
                        }

                        try
                        {
                            var moudleBackupDirOfLocalUploaded = Path.Combine(backupDir, "Template_Uploaded", mainModule.ToString());
                            var moudleBackupDirOfLocalNonUploaded = Path.Combine(backupDir, "Template", mainModule.ToString());
                            movedFiles.ForEach(r => MoveFile(r, moudleBackupDirOfLocalUploaded));
                            // Collects whatever is still in the folder after the handled files
                            // left, of any extension, including system templates that were never
                            // uploaded.
                            new DirectoryInfo(templatepath).GetFiles().ToList().ForEach(r => MoveFile(r.FullName, moudleBackupDirOfLocalNonUploaded));
                            Directory.Delete(templatepath);
                        }
                        catch { }
                    }
                }
            }

            /// <summary>
            /// System templates (names starting with 系统模板) are never uploaded, but they count as
            /// handled. Other .xml files become candidates, newest creation time first. With no
            /// candidates the server is not contacted. Each server custom template is then matched
            /// to a local file by name. If it has no local match and no ffs path, it is deleted on
            /// the server. If it has a local match and no ffs path, its content is overwritten.
            /// Matched files leave the candidate list either way.
            /// </summary>
            private static void UploadAndBackup(string templatepath, ModuleType mainModule, ModuleType subModule, out List<string> movedFiles)
            {
                movedFiles = new List<string>();
                var directoryInfo = new DirectoryInfo(templatepath);
                var localFiles = directoryInfo.GetFiles("*" + Ext);
                var movedSysFiles = localFiles.Where(r => r.Name.StartsWith("系统模板")).ToList();
                foreach (var fileInfo in movedSysFiles)
                {
                    AddWhenNoExist(fileInfo.FullName, movedFiles);
                }

                // TemplateName is the file name with every ".xml" removed.
                var localNonSysTemplateInfos =
                    localFiles.Where(r => !r.Name.StartsWith("系统模板")).Select(r => new PrintTemplateInfo { Module = mainModule.ToString(), TemplateName = r.Name.Replace(Ext, ""), AddedTime = r.CreationTime, TemplatePath = r.FullName }).OrderByDescending(r => r.AddedTime).ToList();

                if (localNonSysTemplateInfos.Count == 0) { return; }

                var serverInfos = GetCustomeListFromServer(subModule);
                var serverInfoIdToDelete = new List<PrintTemplateInfo>();
                // A server error throws after earlier server changes in this loop have already
                // been made.
                foreach (var serverInfo in serverInfos)
                {
                    var matchedInfoInLocal = localNonSysTemplateInfos.FirstOrDefault(r => r.TemplateName == serverInfo.TemplateName);
                    if (matchedInfoInLocal == null)
                    {//云端有本地没有,并且不是ffs(下载到本地的备份文件)开头的直接从云端删除
                        if (!serverInfo.TemplatePath.StartsWith(_ffsPathPrefix))
                        {
                            var responseInfo = QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Delete(serverInfo.Id);
                            if (responseInfo.ReturnCode != ResponseReturnCode.Success)
                            {
                                throw new Exception(string.Format("{0} {1} {2}", mainModule, responseInfo.ReturnCode, responseInfo.ErrMsg));
                            }
                            serverInfoIdToDelete.Add(serverInfo);
                        }
                    }
                    else
                    {
                        if (!serverInfo.TemplatePath.StartsWith(_ffsPathPrefix))
                        {//有则修改更新上传修改
                            var uploadData = FileHelper.GetBytes(matchedInfoInLocal.TemplatePath);
                            var responseInfo = QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.SaveEdit(serverInfo, uploadData);
                            if (responseInfo.ReturnCode != ResponseReturnCode.Success)
                            {
                                throw new Exception(string.Format("{0} {1} {2}", mainModule, responseInfo.ReturnCode, responseInfo.ErrMsg));
                            }
                            AddWhenNoExist(matchedInfoInLocal.TemplatePath, movedFiles);
                        }

                        //备份在local中的直接移除掉
                        localNonSysTemplateInfos.Remove(matchedInfoInLocal);
                    }
                }
                // Deleted entries are dropped so they do not count toward the limit below.
                foreach (var toBeDeletedInServer in serverInfoIdToDelete)
                {
                    serverInfos.Remove(toBeDeletedInServer);
                }

                {//default custom
                    var customDefaultInServer = serverInfos.FirstOrDefault(r => r.IsCustomDefault);
                    if (customDefaultInServer != null)
                    {
                        var customDefaultInLocalBackup = localNonSysTemplateInfos.FirstOrDefault(r => r.TemplateName == customDefaultInServer.TemplateName);
                        if (customDefaultInLocalBackup != null)
                        {
                            localNonSysTemplateInfos.Remove(customDefaultInLocalBackup);
                            localNonSysTemplateInfos.Insert(0, customDefaultInLocalBackup);
                        }
                    }
                }

                {
                    // The server keeps at most three custom templates per module, counting those
                    // left after the deletions. Example: with 2 left and 3 candidates, only the
                    // newest is uploaded. The other two are marked handled without being uploaded,
                    // so they go to Template_Uploaded.
                    var totalMaxCustomInServer = serverInfos.Count;
                    foreach (var localBackupInfo in localNonSysTemplateInfos)
                    {
                        if (totalMaxCustomInServer >= 3)
                        {//加载满了
                            AddWhenNoExist(localBackupInfo.TemplatePath, movedFiles);
                            continue;
                        }
                        var uploadData = FileHelper.GetBytes(localBackupInfo.TemplatePath);
                        // New templates are saved under the sub-module, with the local template
                        // name.
                        var saveInfo = new PrintTemplateInfo(subModule.ToString(), Path.GetFileName(localBackupInfo.TemplateName), null);
                        var responseInfo = QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.SaveNew(saveInfo, uploadData);
                        if (responseInfo.ReturnCode != ResponseReturnCode.Success)
                        {
                            throw new Exception(string.Format("{0} {1} {2}", subModule, responseInfo.ReturnCode, responseInfo.ErrMsg));
                        }
                        AddWhenNoExist(localBackupInfo.TemplatePath, movedFiles);
                        totalMaxCustomInServer++;
                    }
                }
            }

            /// <summary>
            /// Throws when the request fails or returns no list. Built-in default templates are
            /// filtered out, so only custom ones count toward the limit and can be deleted.
            /// </summary>
            private static List<PrintTemplateInfo> GetCustomeListFromServer(ModuleType module)
            {
                var resultInfo = QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.GetList(module);
                if (resultInfo.ReturnCode != ResponseReturnCode.Success)
                {
                    throw new Exception(string.Format("{0} {1} {2}", module, resultInfo.ReturnCode, resultInfo.ErrMsg));
                }
                if (resultInfo.Infos == null)
                {
                    throw new Exception(module + " no template in server");
                }
                return resultInfo.Infos.Where(r => !r.IsDefault).ToList();
            }

            /// <summary>
            /// Keeps each path once. Moving the same file twice would fail, because the second
            /// File.Move would not find it.
            /// </summary>
            private static void AddWhenNoExist(string filePath, List<string> movedFiles)
            {
                if (!movedFiles.Contains(filePath))
                {
                    movedFiles.Add(filePath);
                }
            }

            /// <summary>
            /// File.Move throws if the target file already exists. In UploadAndBackup that skips
            /// the remaining moves of the module, and its folder stays.
            /// </summary>
            private static void MoveFile(string filePath, string destDir)
            {
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
                File.Move(filePath, Path.Combine(destDir, Path.GetFileName(filePath)));
            }

            /// <summary>
            /// Moves each existing module folder whole to &lt;dest&gt;\Template\&lt;module&gt;.
            /// Nothing is caught here, so a failed move propagates out of Upload.
            /// </summary>
            public static void MoveDirs(string destRootDir)
            {
                foreach (var mainModule in MainModules)
                {
                    var templatepath = UrlHelper.GetTemplatepath(mainModule.ToString());
                    if (Directory.Exists(templatepath))
                    {
                        var moudleBackupDirOfFront = Path.Combine(destRootDir, "Template");
                        if (!Directory.Exists(moudleBackupDirOfFront))
                        {
                            Directory.CreateDirectory(moudleBackupDirOfFront);
                        }
                        Directory.Move(templatepath, Path.Combine(moudleBackupDirOfFront, mainModule.ToString()));
                    }
                }
            }
        }
        public class Local
        {
            /// <summary>
            /// 在临时目录下的{Guid}目录中生成上传用的备份文件
            /// </summary>
            public static void PrepareZip(out string fileName, out string filePath)
            {
                // Taken before the copy, so the name records when the backup started.
                DateTime dt = DateTime.Now;//备份文件时间
                var currentVersion = RegistryHelper.RegistryInfo.Version;
                var dirWithQuabevoTemp = Path.Combine(UrlHelper.TempDocumentPath, Guid.NewGuid().ToString());
                var dirForUploadBackup = Path.Combine(dirWithQuabevoTemp, Guid.NewGuid().ToString());
                // The copy goes into a second Guid folder inside the first, so the zip's contents
                // sit under one folder of their own.
                FileHelper.CopyDirectory(FileHelper.QuabevoDataPath, dirForUploadBackup);//QuabevoData先文件夹的备份
                // An empty marker file carrying the registry version; Restore skips it.
                var dbVersionPath = Path.Combine(dirForUploadBackup, "DBVersion_" + currentVersion);//备份文件命名中的版本
                if (!File.Exists(dbVersionPath))
                {
                    var fs = File.Create(dbVersionPath);
                    fs.Close();
                }
                // The _SD database is left out of the upload.
                var sdDbPath = Path.Combine(dirForUploadBackup, "Quabevo_SD.db3");
                if (File.Exists(sdDbPath))
                {
                    File.Delete(sdDbPath);
                }

                var db = Path.Combine(dirForUploadBackup, "Quabevo.db3");
                // The password is removed from the copy only; the data folder's own database is
                // not touched. If this fails, it throws before any zip is made.
                if (!SqliteHelper.NullDbPassWord(db))
                {
                    throw new System.UnauthorizedAccessException("数据库解密失败！");
                }

                // For example, version "1" gives "abizdb_v1_<yyyyMMdd_HHmmss>.db", which is a
                // password-protected zip despite the .db extension.
                fileName = string.Format("abizdb_v{0}_{1}.db", currentVersion, dt.ToString("yyyyMMdd_HHmmss"));//备份文件名
                filePath = Path.Combine(dirWithQuabevoTemp, fileName);//备份文件地址
                FileHelper.Zip(dirForUploadBackup, filePath, "quabevo");//压缩

                var fileInfo = new FileInfo(filePath);
                // 20971520 bytes is 20 × 1024 × 1024; a larger zip throws before anything is
                // uploaded.
                if (fileInfo.Length > 20971520)
                {
                    throw new Exception("云端备份时文件大小超过上限");
                }
            }

            /// <summary>
            /// Puts a backup file made by PrepareZip (kept locally or downloaded from the cloud) back into the data
            /// folder: the zip is opened in its own temp folder and its files replace those of the data folder; files
            /// the backup does not hold (the _SD database) stay. The version marker PrepareZip adds is not copied.
            /// </summary>
            public static void Restore(string backupFilePath, string dataFolder)
            {
                // A fresh Guid folder, so entries from different restores never mix.
                var unzipPath = Path.Combine(UrlHelper.TempDocumentPath, Guid.NewGuid().ToString());
                using (var zip = new ZipInputStream(File.OpenRead(backupFilePath)) { Password = "quabevo" })
                {
                    ZipEntry entry;
                    while ((entry = zip.GetNextEntry()) != null)
                    {
                        // PrepareZip's entries sit in one top folder: "<folder>\Quabevo.db3".
                        var name = entry.Name.Replace('\\', '/');
                        // "abc/Quabevo.db3" becomes "Quabevo.db3". A name with no '/' gives
                        // IndexOf -1 and stays whole; the top folder's own entry becomes empty.
                        name = name.Substring(name.IndexOf('/') + 1);
                        if (!entry.IsFile || name.Length == 0 || Path.GetFileName(name).StartsWith("DBVersion_"))
                        {
                            continue;
                        }
                        // The resolved path must lie inside the extraction folder. An entry such
                        // as "a/../../x" throws here, before any data file is replaced.
                        var target = Path.GetFullPath(Path.Combine(unzipPath, name.Replace('/', Path.DirectorySeparatorChar)));
                        if (!target.StartsWith(Path.GetFullPath(unzipPath) + Path.DirectorySeparatorChar))
                        {
                            throw new ZipException(string.Format("Entry '{0}' resolves outside the extraction folder.", entry.Name));
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (var file = File.Create(target))
                        {
                            // Copies only the current entry's data; GetNextEntry then moves on to
                            // the next entry.
                            zip.CopyTo(file);
                        }
                    }
                }
                // Only a backup read whole replaces the data files, and only once the pooled connections have let go of them
                // (the pool holds them weakly: those a collection took out of it are closed by their finalizers, waited for here).
                SQLiteConnection.ClearAllPools();
                GC.WaitForPendingFinalizers();
                foreach (var file in Directory.GetFiles(unzipPath, "*", SearchOption.AllDirectories))
                {
                    // The part of the path below the extraction folder, so "<unzip>\sub\f" goes to
                    // "<dataFolder>\sub\f".
                    var target = Path.Combine(dataFolder, file.Substring(unzipPath.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target, true);
                }
                FileHelper.ClearDir(unzipPath);
            }

            /// <summary>
            /// A failed delete is logged instead of thrown, so the sync keeps its result even if
            /// the file is still there.
            /// </summary>
            public static void DeleteDb(string dbFilePath)
            {
                try
                {
                    File.Delete(dbFilePath);
                }
                catch (Exception e)
                {
                    AutoUpload.LogError("online_localdb_delete_faild", e);
                }
            }
        }

        /// <summary>
        /// Writes a local log entry, then sends the report on a background task. Any failure in
        /// sending is ignored so that it cannot replace the original error. "VM" is reported when
        /// any process name contains "QuabevoVM".
        /// </summary>
        private static void LogError(string desc, Exception ex)
        {
            // Written locally first, tagged with the client version and the Db log type.
            LogHelper.WriteError(ex, string.Format("{0} {1} {2}", SysHelper.VersionNumber, SysHelper.VersionType, QuabevoErrorLogType.Db), null);
            WpfTask.FactoryStartNew(() =>
            {
                try
                {
                    var process = System.Diagnostics.Process.GetProcesses();
                    var processMc = "Normal";
                    foreach (var c in process)
                    {
                        if (c.ProcessName.Contains("QuabevoVM"))
                            processMc = "VM";
                    }
                    // For example, desc "online_auto_upload_fail" gives
                    // "CustomQuestionText:_online_auto_upload_fail_" followed by the exception
                    // text, then the Normal/VM marker and the current log text on separate lines.
                    var message = string.Format("CustomQuestionText:_{3}_{0}\r\n{1}\r\n{2}", ex.ToString(), processMc, LogHelper.CurrentLogMessage, desc);
                    // Reported to the server as a MainProgram error with the user and member ids.
                    QuabevoErrorLogInfo.New(LoginStoring.UserId, LoginStoring.MemberId, string.Empty, message, QuabevoErrorLogType.MainProgram, "", "").Request();
                }
                catch { }
            });
        }
    }
}
