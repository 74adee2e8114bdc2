/*
 * Zips a file or folder tree into an archive with SharpZipLib and extracts archives in two ways:
 * into the folder above a target, or into the target with the archive's top folder dropped. Each
 * extracted path is checked by IsInsideDirectory before anything is written. It also round-trips
 * single byte arrays through in-memory zips and moves, copies and deletes folder trees
 * recursively. Some of those routines grant the current Windows user full control over a file or
 * folder before writing or removing it, and a backup log writer appends lines to a local file. The
 * only shared state is the data folder path, fixed once by the static constructor.
 */
using System.IO;
using System;
using Quabevo.Core.Common.SOACaller;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Principal;
using System.Security.AccessControl;
using ICSharpCode.SharpZipLib.Zip;

namespace Quabevo.Core.Common.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Set once from UrlHelper.DocumentPath when the class is first used; a document path of
        /// C:\Docs gives C:\Docs\QuabevoData.
        /// </summary>
        private static string m_QuabevoDataPath;
        static FileHelper()
        {
            m_QuabevoDataPath = string.Format("{0}\\QuabevoData", UrlHelper.DocumentPath);
        }
        public static string QuabevoDataPath
        {
            get { return m_QuabevoDataPath; }
        }
        /// <summary>
        /// 压缩文件夹或者文件此处不使用splitter（密码）
        /// </summary>
        /// <param name="sourcePath">路径</param>
        /// <param name="zipPath">压缩后文件路径</param>
        public static void Zip(string sourcePath, string zipPath,string password=null)
        {
            // File.Create replaces any existing archive at zipPath, and a null password leaves
            // entries unencrypted.
            ZipOutputStream oZipStream = null;
            using (oZipStream = new ZipOutputStream(File.Create(zipPath)))
            {
                oZipStream.Password=password;
                // A folder is archived as a tree rooted at its own name, starting from an empty
                // prefix. Anything else is treated as a single file stored under its bare file
                // name, so a path that does not exist fails when that file is opened.
                if (Directory.Exists(sourcePath) && !File.Exists(sourcePath))
                {
                    oZipStream.SetLevel(6);
                    ZipHelper(sourcePath, oZipStream, string.Empty);
                }
                else
                {
                    oZipStream.SetLevel(6);
                    ZipHelper(sourcePath, oZipStream);
                }
                // Finish writes the archive's central directory, and the using block then closes
                // the underlying file stream.
                oZipStream.Finish();
            }

        }
        /// <summary>
        /// 解压文件夹
        /// </summary>
        /// <param name="zipPath">压缩包路径</param>
        /// <param name="unzipPath">解压路径</param>
        public static void Unzip(string zipPath, string unzipPath,string password=null,bool safety=false)
        {
            // With safety on, an existing target is first moved aside to unzipPath + "_temp" so it
            // can be put back if extraction fails.
            if (safety)
            {
                if (Directory.Exists(unzipPath))
                {
                   FileHelper.MoveDirectory(unzipPath, unzipPath + "_temp",true);
                }
            }
            FileStream oUnZipStream = null;
            ZipInputStream oZipFile = null;
            try
            {
                if (!Directory.Exists(unzipPath))
                {
                    Directory.CreateDirectory(unzipPath);
                }
                // FileShare.ReadWrite lets the archive be read while another process still has it
                // open for writing.
                oZipFile = new ZipInputStream(File.Open(zipPath,FileMode.Open,FileAccess.Read,FileShare.ReadWrite));
                oZipFile.Password=password;
                ZipEntry oZipEntry;
                while ((oZipEntry = oZipFile.GetNextEntry()) != null)
                {
                    if (oZipEntry.Name != String.Empty)
                    {
                        // Entries are resolved against the parent of unzipPath, not unzipPath
                        // itself. For unzipPath C:\Data\Pkg the base is C:\Data, so an entry
                        // Pkg/a.txt lands in C:\Data\Pkg\a.txt. unzipPath must contain a
                        // backslash, because LastIndexOf returning -1 makes Remove throw.
                        string strBaseDir = unzipPath.Remove(unzipPath.LastIndexOf(@"\"));
                        String strUnZipFile = Path.Combine(strBaseDir, oZipEntry.Name);
                        // Rejects names such as ..\x.txt whose full path leaves the base folder.
                        // The throw passes through the catch below, which restores the backup.
                        if (!IsInsideDirectory(strBaseDir, strUnZipFile))
                        {
                            throw new ZipException(string.Format("Entry '{0}' resolves outside the extraction folder.", oZipEntry.Name));
                        }
                        // Directory entries end in a separator and only create their folder. File
                        // entries get no folder created for them, so their folder must already
                        // exist, either from an earlier directory entry (as the folder form of Zip
                        // writes) or from unzipPath itself.
                        if (strUnZipFile.EndsWith("/") || strUnZipFile.EndsWith(@"\"))
                        {
                            Directory.CreateDirectory(strUnZipFile);
                            continue;
                        }
                        // Copies the entry in 2048-byte chunks. Read returns 0 at the end of the
                        // current entry, which closes this output file and moves on to the next
                        // entry.
                        oUnZipStream = File.Create(strUnZipFile);
                        byte[] bBuffer = new byte[2048];
                        while (true)
                        {
                            int nSize = oZipFile.Read(bBuffer, 0, bBuffer.Length);
                            if (nSize > 0)
                            {
                                oUnZipStream.Write(bBuffer, 0, nSize);
                            }
                            else
                            {
                                oUnZipStream.Close();
                                break;
                            }
                        }
                    }
                }
                oZipFile.Close();
                if (oUnZipStream != null)
                {
                    oUnZipStream.Close();
                }
                // On success the backup is dropped. The check is by folder name, not by the safety
                // flag, so any existing unzipPath_temp is removed here and, on failure, restored
                // below.
                if (Directory.Exists(unzipPath + "_temp"))
                {
                    Directory.Delete(unzipPath + "_temp", true);
                }
            }
            catch (Exception ex)
            {
                if (null != oZipFile)
                {
                    oZipFile.Close();
                }
                if (oUnZipStream != null)
                {
                    oUnZipStream.Close();
                }
                // On failure the partly extracted target is deleted and the backup moved back
                // before the exception is rethrown.
                if (Directory.Exists(unzipPath) && Directory.Exists(unzipPath + "_temp"))
                {
                    Directory.Delete(unzipPath, true);
                    FileHelper.MoveDirectory(unzipPath + "_temp", unzipPath, true);
                }
                throw ex;
            }
            
        }


        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipPath">压缩包路径</param>
        /// <param name="unzipPath">解压路径</param>
        public static void UnzipFile(string zipPath, string unzipPath, string password = null, bool needThrowError = true)
        {
            ZipInputStream ZipFile = null;
            FileStream UnZipStream = null;
            try
            {
                // A trailing backslash makes unzipPath a directory prefix for both Path.Combine
                // and IsInsideDirectory.
                unzipPath = unzipPath.EndsWith(@"\") ? unzipPath : string.Format(@"{0}\", unzipPath);
                if (!Directory.Exists(unzipPath))
                {
                    Directory.CreateDirectory(unzipPath);
                }
                ZipEntry oZipEntry;
                ZipFile = new ZipInputStream(File.Open(zipPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                ZipFile.Password = password;
                while ((oZipEntry = ZipFile.GetNextEntry()) != null)
                {
                    string strZipEntryName = oZipEntry.Name;
                    if (strZipEntryName != String.Empty)
                    {
                        // Drops the archive's first path segment: root/sub/a.txt becomes
                        // sub/a.txt. A bare a.txt stays a.txt, since IndexOf of / is -1 and
                        // nothing is removed. The top directory entry root/ becomes empty, which
                        // combines to unzipPath itself. A backslash counts as the separator only
                        // when it comes after the first character.
                        string strFileName = strZipEntryName.IndexOf(@"\") > 0 ? strZipEntryName.Remove(0, strZipEntryName.IndexOf(@"\") + 1) : strZipEntryName.Remove(0, strZipEntryName.IndexOf(@"/") + 1);
                        string strUnZipFile = Path.Combine(unzipPath, strFileName);
                        if (!IsInsideDirectory(unzipPath, strUnZipFile))
                        {
                            throw new ZipException(string.Format("Entry '{0}' resolves outside the extraction folder.", strZipEntryName));
                        }

                        // Directory entries only create their folder, including unzipPath itself
                        // for the archive's top entry.
                        if (strUnZipFile.EndsWith("/") || strUnZipFile.EndsWith(@"\"))
                        {
                            Directory.CreateDirectory(strUnZipFile);
                            continue;
                        }
                        // Unlike Unzip, every parent folder of a file entry is created here, so
                        // archives without directory entries still extract.
                        string[] folders = strFileName.Replace('/', '\\').Split(new char[] { '\\' });
                        string tmpStrUnZipFile = unzipPath;
                        for (int i = 0; i < folders.Length - 1; i++)
                        {
                            tmpStrUnZipFile = Path.Combine(tmpStrUnZipFile, folders[i]);
                            if (!Directory.Exists(tmpStrUnZipFile))
                            {
                                Directory.CreateDirectory(tmpStrUnZipFile);
                            }
                        }
                        // Chunked copy of the entry, ended when Read returns 0.
                        UnZipStream = File.Create(strUnZipFile);
                        byte[] bBuffer = new byte[2048];
                        while (true)
                        {
                            int nSize = ZipFile.Read(bBuffer, 0, bBuffer.Length);
                            if (nSize > 0)
                            {
                                UnZipStream.Write(bBuffer, 0, nSize);
                            }
                            else
                            {
                                UnZipStream.Close();
                                break;
                            }
                        }
                    }
                }
                ZipFile.Close();
                if (UnZipStream != null)
                {
                    UnZipStream.Close();
                }
            }
            catch (Exception)
            {
                if (null != ZipFile)
                {
                    ZipFile.Close();
                }
                if (UnZipStream != null)
                {
                    UnZipStream.Close();
                }
                // Any failure removes the whole unzipPath folder, including anything that was
                // there before the call, then rethrows unless needThrowError is false.
                if (Directory.Exists(unzipPath))
                {
                    Directory.Delete(unzipPath, true);
                }
                if (needThrowError)
                {
                    throw;
                }
            }

        }



        /// <summary>
        /// True when the full form of path lies under the full form of baseDir, compared
        /// case-insensitively. The appended separator stops a sibling such as C:\Data2\x from
        /// matching the base C:\Data. A path equal to the base matches only when it also ends in a
        /// separator.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            string strFullBase = Path.GetFullPath(baseDir);
            if (!strFullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                strFullBase += Path.DirectorySeparatorChar;
            }
            string strFullPath = Path.GetFullPath(path);
            return strFullPath.StartsWith(strFullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes a directory entry repath\name\, then every file in the folder as
        /// repath\name\file, then recurses into each subfolder with the prefix extended. For C:\src
        /// holding a.txt and sub\b.txt, Zip produces src\, src\a.txt, src\sub\ and src\sub\b.txt.
        /// Each file is read whole into memory, opened with FileShare.ReadWrite so files other
        /// processes hold open can still be read.
        /// </summary>
        private static bool ZipHelper(string sourcePath, ZipOutputStream oZipStream, string repath)
        {
            try
            {
                ZipEntry entry = null;
                FileStream fs = null;
                entry = new ZipEntry(Path.Combine(repath, Path.GetFileName(sourcePath) + "\\"));
                entry.IsUnicodeText = true;
                oZipStream.PutNextEntry(entry);
                oZipStream.Flush();
                string[] files = Directory.GetFiles(sourcePath);
                foreach (var item in files)
                {
                    fs = File.Open(item, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    entry = new ZipEntry(Path.Combine(repath, Path.GetFileName(sourcePath) + "\\") + Path.GetFileName(item));
                    entry.IsUnicodeText = true;
                    // The entry is stamped with the moment of zipping, not the file's own write
                    // time, and Size is the length just read.
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;
                    fs.Close();
                    oZipStream.PutNextEntry(entry);
                    oZipStream.Write(buffer, 0, buffer.Length);
                }
                var ChildDirList = Directory.GetDirectories(sourcePath);
                foreach (var item in ChildDirList)
                {
                    if (!ZipHelper(item, oZipStream, Path.Combine(repath, Path.GetFileName(sourcePath))))
                        return false;
                }
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Stores one file as a single entry named by its file name alone, with its content read
        /// whole into memory.
        /// </summary>
        private static void ZipHelper(string sourcePath, ZipOutputStream oZipStream)
        {
            try
            {
                ZipEntry entry = null;
                FileStream fs = null;
                entry = new ZipEntry(Path.GetFileName(sourcePath));
                entry.IsUnicodeText = true;
                oZipStream.PutNextEntry(entry);
                fs = File.Open(sourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                entry.DateTime = DateTime.Now;
                entry.Size = fs.Length;
                fs.Close();
                oZipStream.Write(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// A same-root move is a single Directory.Move, which removes the source whatever
        /// bDelSource says. Across roots the tree is copied and the source deleted only when
        /// bDelSource is true. A missing source does nothing.
        /// </summary>
        public static void MoveDirectory(string strSourceDir, string strDestDir, bool bDelSource = true)
        {
            if (Directory.Exists(strSourceDir))
            {
                if (Directory.GetDirectoryRoot(strSourceDir) == Directory.GetDirectoryRoot(strDestDir))
                {
                    Directory.Move(strSourceDir, strDestDir);
                }
                else
                {
                    try
                    {
                        MoveDirectory(new DirectoryInfo(strSourceDir), new DirectoryInfo(strDestDir));
                        if (bDelSource)
                        {
                            Directory.Delete(strSourceDir, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }
        /// <summary>
        /// Recursive copy used for cross-root moves. Files are copied without overwrite, so a file
        /// already at the destination raises an IOException that MoveDirectory passes on.
        /// </summary>
        private static void MoveDirectory(DirectoryInfo diSourceDir, DirectoryInfo diDestDir)
        {
            if (!diDestDir.Exists)
            {
                diDestDir.Create();
            }
            foreach (FileInfo oFileInfo in diSourceDir.GetFiles())
            {
                oFileInfo.CopyTo(Path.Combine(diDestDir.FullName, oFileInfo.Name));
            }
            foreach (DirectoryInfo oDirInfo in diSourceDir.GetDirectories())
            {
                MoveDirectory(oDirInfo, new DirectoryInfo(Path.Combine(diDestDir.FullName, oDirInfo.Name)));
            }
        }
        

        /// <summary>
        /// Recursively merges diSourceDir into diDestDir, creating missing folders. bOverwrite
        /// decides whether an existing destination file is replaced or raises an error.
        /// </summary>
        public static void CopyDirectory(DirectoryInfo diSourceDir, DirectoryInfo diDestDir, Boolean bOverwrite)
        {
            if (!diDestDir.Exists)
            {
                diDestDir.Create();
            }
            foreach (FileInfo oFileInfo in diSourceDir.GetFiles())
            {
                oFileInfo.CopyTo(Path.Combine(diDestDir.FullName, oFileInfo.Name), bOverwrite);
            }
            foreach (DirectoryInfo oDirInfo in diSourceDir.GetDirectories())
            {
                CopyDirectory(oDirInfo, new DirectoryInfo(Path.Combine(diDestDir.FullName, oDirInfo.Name)), bOverwrite);
            }
        }
        /// <summary>
        /// Reads the whole source into memory and writes it to a destination opened with
        /// FileMode.Create, which replaces any existing file. The copy is a fresh write, so source
        /// attributes are not carried over. With needSetAccess, the current user is then granted
        /// full control.
        /// </summary>
        public static void CopyFile(string sourceFilePath, string destFilePath,bool needSetAccess=true)
        {
            try
            {
                using (FileStream oSourceStream = new FileStream(sourceFilePath,FileMode.Open ,FileAccess.Read))
                {
                    byte[] buffer = new byte[oSourceStream.Length];
                    oSourceStream.Read(buffer, 0, (int)oSourceStream.Length);
                    using (FileStream oDestStream = new FileStream(destFilePath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        oDestStream.Write(buffer, 0, buffer.Length);
                    }
                    if (needSetAccess)
                    {
                        SetFileAccess(destFilePath);
                    }
                }
            }
            catch (System.Exception oEx)
            {
                // Failures are sent to the error log service with the exception, the current stack
                // and LogHelper.CurrentLogMessage, then rethrown.
                string strStackTrace = new StackTrace(true).ToString();
                QuabevoErrorLogInfo.New(0, 0, null, string.Format("错误信息：{0}\r\n出错位置：{1}\r\n伴随信息：{2}", oEx.ToString(), strStackTrace, LogHelper.CurrentLogMessage), QuabevoErrorLogType.MainProgram, string.Empty, string.Empty).Request();
                throw oEx;
            }
        }
        /// <summary>
        /// Adds an allow rule giving the current Windows user FullControl to the file's access
        /// list. With throwEx false, any failure is ignored.
        /// </summary>
        public static void SetFileAccess(string destFilePath, bool throwEx = true)
        {
            try
            {
                WindowsIdentity oCurrentUser = System.Security.Principal.WindowsIdentity.GetCurrent();

                FileInfo oFileInfo = new FileInfo(destFilePath);

                FileSecurity oFileSecurity = new FileSecurity(destFilePath, AccessControlSections.Access);
                oFileSecurity.AddAccessRule(new FileSystemAccessRule(oCurrentUser.Name, FileSystemRights.FullControl, AccessControlType.Allow));

                oFileInfo.SetAccessControl(oFileSecurity);
            }
            catch (System.Exception)
            {
                if (throwEx)
                {
                    throw;
                }
            }

        }
        /// <summary>
        /// Directory counterpart of SetFileAccess, but errors are always swallowed, so a caller
        /// learns of a failure only when its next operation on the folder fails.
        /// </summary>
        public static void SetDirectoryAccess(string desDirPath)
        {
            try
            {
                WindowsIdentity oCurrentUser = System.Security.Principal.WindowsIdentity.GetCurrent();

                DirectoryInfo oDirectory = new DirectoryInfo(desDirPath);
                DirectorySecurity oDirectorySecurity = new DirectorySecurity(desDirPath, AccessControlSections.Access);
                oDirectorySecurity.AddAccessRule(new FileSystemAccessRule(oCurrentUser.Name, FileSystemRights.FullControl, AccessControlType.Allow));

                oDirectory.SetAccessControl(oDirectorySecurity);
            }
            catch (System.Exception )
            {
            }
        }
        /// <summary>
        /// Best-effort recursive delete: every error is swallowed, so the method never throws and
        /// the folder may survive.
        /// </summary>
        public static void DeleteDirectory(string directoryPath, bool deleteDB = true, bool deleteOriginalDir = true)
        {
            if (!Directory.Exists(directoryPath))
            {
                return;
            }
            try
            {
                DirectoryInfo directory = new DirectoryInfo(directoryPath);
                foreach (FileInfo file in directory.GetFiles())
                {
                    // With deleteDB false, .abdb files are kept. The folder then still holds them,
                    // so both Directory.Delete below and its retry fail, and the folder stays with
                    // its .abdb files.
                    if (file.Extension == ".abdb" && !deleteDB)
                    {
                        continue;
                    }
                    if (!file.IsReadOnly)
                    {
                        File.Delete(file.FullName);
                        continue;
                    }
                    // For a read-only file, grants the current user full control, replaces the
                    // attributes with Archive|NotContentIndexed to clear ReadOnly, then deletes
                    // it. A failure skips only this file.
                    try
                    {
                        FileHelper.SetFileAccess(file.FullName);
                        File.SetAttributes(file.FullName, FileAttributes.Archive | FileAttributes.NotContentIndexed);
                        File.Delete(file.FullName);
                    }
                    catch (Exception)
                    {
                    }
                }
                DirectoryInfo[] childDictoryInfos = directory.GetDirectories();
                foreach (DirectoryInfo childDirectoryInfo in childDictoryInfos)
                {
                    // Children receive deleteDB but the default deleteOriginalDir, so they always
                    // get the grant-access-and-retry step.
                    FileHelper.DeleteDirectory(childDirectoryInfo.FullName, deleteDB);
                }
                try
                {
                    // This non-recursive delete succeeds only once everything inside has been
                    // removed. On failure, deleteOriginalDir allows one retry after granting
                    // access to the folder.
                    Directory.Delete(directoryPath);
                }
                catch (Exception)
                {
                    if (deleteOriginalDir)
                    {
                        FileHelper.SetDirectoryAccess(directoryPath);
                        Directory.Delete(directoryPath);
                    }
                }
            }
            catch (System.Exception)
            {
            }



        }
        /// <summary>
        /// An existing destination is first wiped through DeleteDirectory, .abdb files included,
        /// and then recreated, so the result mirrors the source.
        /// </summary>
        public static void CopyDirectory(string strSourceDir, string strDestDir)
        {
            try
            {
                if (Directory.Exists(strDestDir))
                {
                    FileHelper.DeleteDirectory(strDestDir);
                    Directory.CreateDirectory(strDestDir);
                }
                else
                {
                    Directory.CreateDirectory(strDestDir);
                }
                DirectoryInfo strSourceDirInfo = new DirectoryInfo(strSourceDir);
                DirectoryInfo strDestDirInfo = new DirectoryInfo(strDestDir);

                //复制文件

                foreach (FileInfo file in strSourceDirInfo.GetFiles())
                {
                    // .abdb files use File.Copy with overwrite. Other files go through CopyFile
                    // without the access step, which still logs and rethrows on failure.
                    if (file.Extension == ".abdb")
                    {
                        File.Copy(file.FullName, strDestDirInfo.FullName + "\\" + file.Name, true);
                    }
                    else
                    {
                        FileHelper.CopyFile(file.FullName, strDestDirInfo.FullName + "\\" + file.Name, false);
                    }
                }
                //复制子目录

                DirectoryInfo[] childDictoryInfos = strSourceDirInfo.GetDirectories();
                // Each subfolder is copied by this same routine, which again clears and recreates
                // its destination first.
                foreach (DirectoryInfo childDirectoryInfo in childDictoryInfos)
                {
                    //复制子目录
                    FileHelper.CopyDirectory(childDirectoryInfo.FullName, strDestDirInfo + "\\" + childDirectoryInfo.Name);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// With checkReadOnly false this is the two-argument CopyDirectory. Otherwise it is the
        /// same routine with one difference, passed down the recursion.
        /// </summary>
        public static void CopyDirectory(string strSourceDir, string strDestDir, bool checkReadOnly)
        {
            if (!checkReadOnly)
            {
                CopyDirectory(strSourceDir, strDestDir);
                return;
            }
            try
            {
                if (Directory.Exists(strDestDir))
                {
                    FileHelper.DeleteDirectory(strDestDir);
                    Directory.CreateDirectory(strDestDir);
                }
                else
                {
                    Directory.CreateDirectory(strDestDir);


                }
                DirectoryInfo strSourceDirInfo = new DirectoryInfo(strSourceDir);
                DirectoryInfo strDestDirInfo = new DirectoryInfo(strDestDir);

                //复制文件

                foreach (FileInfo file in strSourceDirInfo.GetFiles())
                {
                    // Read-only files join .abdb files on File.Copy, which carries their
                    // attributes to the copy, instead of CopyFile, which writes a fresh file.
                    if (file.Extension == ".abdb" || file.IsReadOnly)
                    {
                        File.Copy(file.FullName, strDestDirInfo.FullName + "\\" + file.Name, true);
                    }
                    else
                    {
                        FileHelper.CopyFile(file.FullName, strDestDirInfo.FullName + "\\" + file.Name, false);
                    }
                }
                //复制子目录

                DirectoryInfo[] childDictoryInfos = strSourceDirInfo.GetDirectories();
                foreach (DirectoryInfo childDirectoryInfo in childDictoryInfos)
                {
                    //复制子目录
                    FileHelper.CopyDirectory(childDirectoryInfo.FullName, strDestDirInfo + "\\" + childDirectoryInfo.Name, checkReadOnly);
                }

            }
            catch (System.Exception ex)
            {
                throw ex;

            }
        }
        public static void WriteBuRecentlyLog(string strFileName, string strVersionNumber, string isLocal = "0")
        {
            // One line per backup, "time;path;version;cloud", in the file the backup import view reads (BUL).
            string strLogFilePath = Path.Combine(UrlHelper.AppDataLocalPath, "BUL");
            // The timestamp is local time on a 24-hour clock, and the four fields are joined with
            // semicolons.
            string strLogContent = string.Format("{0};{1};{2};{3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strFileName, strVersionNumber, isLocal);
            // Both branches write the same single line; the first one also creates the file.
            if (!File.Exists(strLogFilePath))
            {
                StreamWriter sw = File.CreateText(strLogFilePath);
                sw.WriteLine(strLogContent);
                sw.Flush();
                sw.Close();
            }
            else
            {
                using (StreamWriter sw = new StreamWriter(strLogFilePath, true))
                {
                    sw.WriteLine(strLogContent);
                    sw.Close();
                }
            }

        }
        /// <summary>
        /// Deletes the folder itself along with its contents. A missing folder or any error is
        /// ignored.
        /// </summary>
        public static void ClearDir(string strDirPath)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(strDirPath);
                if (!dir.Exists)
                {
                    return;
                }
                dir.Delete(true);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 文件转换为byte
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns></returns>
        public static byte[] GetBytes(string filePath)
        {
            // Loads the whole file into one array with a single Read call.
            using (FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[file.Length];
                file.Read(bytes, 0, (int)file.Length);
                return bytes;
            }
        }
        /// <summary>
        /// byte压缩，无目录
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="inBytes"></param>
        /// <returns></returns>
        public static byte[] ZipBytes(string fileName, byte[] inBytes)
        {
            // Builds a one-entry zip in memory at level 6 with the entry named fileName, setting
            // Size up front from inBytes.
            using (MemoryStream outStream = new MemoryStream())
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(outStream))
                {
                    zipStream.SetLevel(6);
                    ZipEntry entry = new ZipEntry(fileName)
                    {
                        IsUnicodeText = true,
                        Size = inBytes.Length
                    };
                    zipStream.PutNextEntry(entry);
                    zipStream.Write(inBytes, 0, inBytes.Length);
                    zipStream.Finish();
                }
                // Disposing the zip stream also closes outStream, but MemoryStream.ToArray still
                // returns the written bytes after the stream is closed.
                return outStream.ToArray();
            }
        }
        /// <summary>
        /// 解压byte
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="inBytes"></param>
        /// <returns></returns>
        public static byte[] UnzipBytes(string fileName, byte[] inBytes)
        {
            // Reads only the first entry of the archive, in 2048-byte chunks until Read returns 0,
            // and returns its bytes. An archive with no entries yields an empty array.
            using (MemoryStream outStream = new MemoryStream())
            {
                using (MemoryStream inStream = new MemoryStream(inBytes))
                {
                    using (ZipInputStream unzipStream = new ZipInputStream(inStream))
                    {
                        byte[] buffer = new byte[2048];
                        if (unzipStream.GetNextEntry() != null)
                        {
                            while (true)
                            {
                                int iLength = unzipStream.Read(buffer, 0, buffer.Length);
                                if (iLength > 0)
                                {
                                    outStream.Write(buffer, 0, iLength);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                return outStream.ToArray();
            }
        }

    }
}
