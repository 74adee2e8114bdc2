/*
 * Two plain data holders for recently used items: RecentFileInfo carries a file's name, full path
 * and directory as strings, and RecentPlaceInfo carries a folder's name and path. Each constructor
 * copies its arguments straight into the backing fields, and every property reads or overwrites
 * its field with no checks, so the values can later disagree with one another or with the file
 * system.
 */
using Microsoft.Win32;

namespace Quabevo.Module.CustomOutPut.Common
{
  /// <summary>
  /// Holds the display information for one recent file entry; its three strings are independent, so
  /// nothing keeps FileName, FilePath and FileDirectory consistent with each other.
  /// </summary>
  public class RecentFileInfo
    {
        private string _filePath;
        /// <summary>
        /// 报表模板文件路径（全称）
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        private string _fileName;
        /// <summary>
        /// 报表模板文件名称
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        private string _fileDirectory;
        /// <summary>
        /// 最近查看文档的路径：文件名
        /// </summary>
        public string FileDirectory
        {
            get
            {
                return _fileDirectory;
            }
            set
            {
                _fileDirectory = value;
            }
        }

        /// <summary>
        /// 新建自定义文档类的构造方法
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filePath"></param>
        /// <param name="fileDirectory"></param>
        public RecentFileInfo(string fileName, string filePath, string fileDirectory)
        {
            // Arguments are stored as given, so null or empty strings pass through to whoever
            // reads the properties; note the parameter order is name, path, directory.
            this._fileName = fileName;
            this._filePath = filePath;
            this._fileDirectory = fileDirectory;
        }
    }

    /// <summary>
    /// 最近访问的文件夹面板需要显示的信息对象
    /// </summary>
    public class RecentPlaceInfo
    {
        /// <summary>
        /// Folder entry for the recent-places panel; like RecentFileInfo, it only holds the two
        /// strings it is constructed with.
        /// </summary>
        private string _directoryName;
        /// <summary>
        /// 文件夹名称
        /// </summary>
        public string DirectoryName
        {
            get
            {
                return _directoryName;
            }
            set
            {
                _directoryName = value;
            }
        }

        private string _directoryPath;
        /// <summary>
        /// 文件夹路径
        /// </summary>
        public string DirectoryPath
        {
            get
            {
                return _directoryPath;
            }
            set
            {
                _directoryPath = value;
            }
        }


        /// <summary>
        /// 实例化文件夹信息的方法
        /// </summary>
        /// <param name="directoryName"></param>
        /// <param name="directoryPath"></param>
        public RecentPlaceInfo(string directoryName, string directoryPath)
        {
            // No validation is done here, so a path that no longer exists is kept unchanged.
            this._directoryName = directoryName;
            this._directoryPath = directoryPath;
        }
    }
}
