/*
 * Shows recent backup files read from a local log and lets the user choose one, or browse for a
 * .quabevo or .db file, to import. The constructor sets the owner window and then calls
 * ReadBuRecentlyLog. That method parses the log, keeps the newest entry per file path, drops files
 * that no longer exist, and publishes up to ten entries, newest first, through InfoCollectionView.
 * Selecting a row or browsing writes into the path box, whose TextChanged handler enables the
 * import button for any non-empty text. Import_Click closes with DialogResult true only for an
 * existing file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using Microsoft.Win32;

namespace Quabevo.Core.WPF.Infrastructure.Views
{
    /// <summary>
    /// QuabevoDataBackupImportView.xaml 的交互逻辑
    /// </summary>
    public partial class QuabevoDataBackupImportView : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// One row of the recent-backups grid, built from one line of the log.
        /// </summary>
        public class RecentlyBackupPath
        {
            public DateTime BackupTime { get; set; }
            public FileInfo BackupFileInfo { get; set; }

            /// <summary>
            /// Returns an empty string instead of throwing when no FileInfo is set.
            /// </summary>
            public string BackupFileName
            {
                get
                {
                    if (BackupFileInfo == null) return "";
                    return BackupFileInfo.Name;
                }
            }
            public string BackupVer { get; set; }
            /// <summary>
            /// True unless the log's fourth field is exactly the text 0.
            /// </summary>
            public Boolean IsCloudBackup { get; set; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Constructed Properties

        /// <summary>
        /// Created once in ReadBuRecentlyLog and afterwards only cleared and refilled, so the
        /// default view obtained for it stays attached to the same object.
        /// </summary>
        List<RecentlyBackupPath> _recentlyBackupPathList;
        ICollectionView _infoCollectionView;
        #endregion

        #region Construction

        public QuabevoDataBackupImportView()
        {
            InitializeComponent();

            // The active window is preferred as owner and MainWindow is the fallback; with
            // neither, no owner or Activated handler is set.
            var wnd = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                ?? Application.Current.MainWindow;

            if (wnd != null)
            {
                this.Owner = wnd;
                // Each activation of the owner reactivates this window, keeping it in front.
                wnd.Activated += this.OwnerDeactive;
            }

            // Loads the recent-backup list during construction, so the view already holds its data
            // when the window is shown.
            ReadBuRecentlyLog();
        }

        public void OwnerDeactive(object sender, EventArgs e)
        {
            this.Activate();
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Construction helper methods
        private void Browser_Click(object sender, RoutedEventArgs e)
        {
            this.OpenBrowser();
        }

        #endregion

        #region Bind Properties For View

        public string ImportFilePath
        {
            get { return this.importFilePath.Text; }
            set { this.importFilePath.Text = value; }
        }

        /// <summary>
        /// The setter raises no notification; ReadBuRecentlyLog only creates the list when it is
        /// null and otherwise changes its contents.
        /// </summary>
        public List<RecentlyBackupPath> RecentlyBackupPathList
        {
            get { return _recentlyBackupPathList; }
            set { _recentlyBackupPathList = value; }
        }

        /// <summary>
        /// Raises PropertyChanged so bindings pick up the view that ReadBuRecentlyLog assigns.
        /// </summary>
        public ICollectionView InfoCollectionView
        {
            get { return _infoCollectionView; }
            set
            {
                _infoCollectionView = value;
                OnPropertyChanged("InfoCollectionView");
            }
        }

        #endregion

        #region BUL Operation
        /// <summary>
        /// BUL
        /// </summary>
        private void ReadBuRecentlyLog()
        {
            // Keyed by the backup file's full path, so repeated backups to the same file collapse
            // into one entry.
            Dictionary<string, RecentlyBackupPath> recentlyBackupPathList = new Dictionary<string, RecentlyBackupPath>();
            List<RecentlyBackupPath> distinctFoundersSortedByAge = new List<RecentlyBackupPath>();
            // The file name BUL is appended directly to UrlHelper.AppDataLocalPath, with no
            // separator added.
            string path = UrlHelper.AppDataLocalPath + "BUL";
            if (File.Exists(path))
            {
                StreamReader sr = new StreamReader(path, Encoding.Default);
                string recentLine = null;
                while ((recentLine = sr.ReadLine()) != null)
                {
                    try
                    {
                        // Each line holds time;path;version;cloud flag. A line with fewer than
                        // four fields throws IndexOutOfRangeException and is skipped by the empty
                        // catch below, as is a path that FileInfo rejects.
                        string[] content = recentLine.Split(';');
                        RecentlyBackupPath recentInfo = new RecentlyBackupPath
                        {
                            BackupTime = content[0].SafelyConvertTo<DateTime>(),
                            BackupFileInfo = new FileInfo(content[1]),
                            BackupVer = content[2],
                            IsCloudBackup = content[3] != 0.ToString()
                        };
                        // 获取重复备份的最新时间的记录
                        if (recentlyBackupPathList.ContainsKey(recentInfo.BackupFileInfo.FullName))
                        {
                            // Example: two lines for the same path stamped 09:00 and 11:00 keep
                            // the 11:00 entry whichever comes first in the file; with equal times
                            // the first line read is kept.
                            if (recentlyBackupPathList[recentInfo.BackupFileInfo.FullName].BackupTime < recentInfo.BackupTime)
                            {
                                recentlyBackupPathList[recentInfo.BackupFileInfo.FullName] = recentInfo;
                            }
                        }
                        else recentlyBackupPathList.Add(recentInfo.BackupFileInfo.FullName, recentInfo);
                    }
                    catch (Exception)
                    {

                    }
                }
                // Close is called only after the loop finishes, because exceptions from individual
                // lines are swallowed inside it.
                sr.Close();
            }

            // 只取最新的10条信息
            if (RecentlyBackupPathList == null) RecentlyBackupPathList = new List<RecentlyBackupPath>();
            // Entries whose file no longer exists are dropped before sorting, so the ten kept are
            // the newest existing backups; each is copied into a new RecentlyBackupPath.
            distinctFoundersSortedByAge = recentlyBackupPathList.Values.Where(p => File.Exists(p.BackupFileInfo.FullName)).OrderByDescending(p => p.BackupTime)
                .Select(p => new RecentlyBackupPath
                {
                    BackupTime = p.BackupTime,
                    BackupFileInfo = p.BackupFileInfo,
                    BackupVer = p.BackupVer,
                    IsCloudBackup = p.IsCloudBackup
                }).Take(10)
                .ToList();

            // 将信息放入list中
            RecentlyBackupPathList.Clear();
            // Clear then AddRange changes the contents of the existing list instead of assigning a
            // new one.
            RecentlyBackupPathList.AddRange(distinctFoundersSortedByAge);
            // The view is the default one WPF keeps for this list; the descending BackupTime sort
            // description keeps it ordered newest first.
            InfoCollectionView = CollectionViewSource.GetDefaultView(RecentlyBackupPathList);
            InfoCollectionView.SortDescriptions.Add(new SortDescription("BackupTime", ListSortDirection.Descending));
            InfoCollectionView.Refresh();
        }
        #endregion

        #region Event CallBacks
        private void SelectItem_Click(object sender, RoutedEventArgs e)
        {
            // The type check skips an empty selection or any selected item that is not a
            // RecentlyBackupPath.
            if (this.rootDG.SelectedItem is RecentlyBackupPath)
            {
                // Setting ImportFilePath fires importFilePath_TextChanged, which enables the
                // import button.
                this.ImportFilePath = (this.rootDG.SelectedItem as RecentlyBackupPath).BackupFileInfo.FullName;
            }
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            // File.Exists is false for an empty path as well, so an empty box also shows this
            // warning and the window stays open.
            if (!File.Exists(this.ImportFilePath))
            {
                MessageDialogView.ShowWarning(this, "抱歉，未找到有效文件，请重新选择导入文件。", MessageDialogButton.OK);
                return;
            }
            if (string.IsNullOrEmpty(this.ImportFilePath))
            {
                this.DialogResult = false;
                return;
            }
            // Closes the window; the caller's ShowDialog returns true and ImportFilePath holds the
            // selected backup.
            this.DialogResult = true;
        }

        /// <summary>
        /// Public, so code outside the window can also open the picker.
        /// </summary>
        public void OpenBrowser()
        {
            // The first filter entry accepts both .quabevo and .db files; the second shows all
            // files.
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "备份文件(*.quabevo;*.db)|*.quabevo;*.db|所有文件(*.*)|*.*",
                Multiselect = false
            };

            bool? result = openFileDialog.ShowDialog();
            // Get the selected file name and display in a TextBox
            if (result == false)
            {
                // A false result means the picker was cancelled, and the current path is kept.
                return;
            }

            string filename = openFileDialog.FileName;
            this.importFilePath.Text = filename;
            // Same non-empty rule as importFilePath_TextChanged, which the Text assignment above
            // has already applied.
            this.impBtn.IsEnabled = !string.IsNullOrEmpty(this.importFilePath.Text);
        }

        private void importFilePath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.importFilePath.Text))
            {
                this.impBtn.IsEnabled = false;
            }
            else
            {
                this.impBtn.IsEnabled = true;
            }
        }
        #endregion
    }
}
