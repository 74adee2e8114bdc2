/*
 * A WPF dialog for choosing a backup file to import, either by browsing the disk or by picking
 * from up to ten recent backups read from a log file. The constructor loads that log into a sorted
 * view for the grid. ShowImport shows the dialog modally, asks the user to confirm, and hands the
 * chosen path to the shell's ReStart. The importFilePath text box is the only store of the chosen
 * path: ImportFilePath reads and writes it, and its TextChanged handler keeps the import button
 * enabled only while it holds text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Quabevo.Core.Common;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Special.Theme.Views;


namespace Quabevo.View.Infrastructure.Views.DataBackupAndRecover
{
    public partial class QuabevoDataBackupImportView : Window, INotifyPropertyChanged
    {
        #region PropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call can't cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion //PropertyChanged event


        #region import path replace strategy


        /// <summary>
        /// 最近备份路径
        /// </summary>
        public class RecentlyBackupPath : NotifyEntity
        {
            /// <summary>
            /// Used both to keep the newest entry per file and to order the list.
            /// </summary>
            public DateTime BackupTime { get; set; }

            public FileInfo BackupFileInfo { get; set; }

            /// <summary>
            /// Gives an empty string when no file info is set, so a binding never sees null.
            /// </summary>
            public string BackupFileName
            {
                get
                {
                    if (BackupFileInfo == null)
                        return "";
                    return BackupFileInfo.Name;
                }
            }

            public string BackupVer { get; set; }

            public bool IsCloudBackup { get; set; }

            public override void ResetObservableCollection()
            {

            }
        }



        public QuabevoDataBackupImportView()
        {

            InitializeComponent();
            // The window is its own DataContext, so the XAML binds straight to ImportFilePath and
            // InfoCollectionView.
            DataContext = this;

            // Prefers the window that is active now and falls back to the main window; with
            // neither, the dialog has no owner and no activation hook.
            var owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                        ?? Application.Current.MainWindow;
            if (owner != null)
            {
                this.Owner = owner;
                // Each time the owner is activated, OwnerDeactive activates this dialog again,
                // keeping it in front of its owner.
                owner.Activated += new EventHandler(OwnerDeactive);
            }
            //读取最近日志
            ReadBuRecentlyLog();
        }

        /// <summary>
        /// Opens the dialog; the backup file chosen there is put into the data folder by the shell's ReStart, which
        /// then starts the program again on it.
        /// </summary>
        public static void ShowImport()
        {
            var view = new QuabevoDataBackupImportView();
            // ShowDialog returns null or false when the window closes without Import_Click setting
            // DialogResult to true.
            if (view.ShowDialog() != true)
            {
                return;
            }
            if (MessageDialogView.ShowWarning(view.Owner, "导入备份将覆盖当前数据，导入后软件将重新启动，确定导入吗？", MessageDialogButton.OKCancel) != MessageDialogResult.OK)
            {
                return;
            }
            Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.Shell.Interface.ViewModels.IShellViewModel>().ReStart(view.ImportFilePath);
        }

        public void OwnerDeactive(object sender, EventArgs e)
        {
            Activate();
        }

        private void Browser_Click(object sender, RoutedEventArgs e)
        {
            OpenBrowser();
        }

        /// <summary>
        /// 选择导入的备份文件
        /// </summary>
        public String ImportFilePath
        {
            set { importFilePath.Text = value; }
            get { return importFilePath.Text; }
        }

        private List<RecentlyBackupPath> _recentlyBackupPathList;
        public List<RecentlyBackupPath> RecentlyBackupPathList
        {
            get { return _recentlyBackupPathList; }
            set { _recentlyBackupPathList = value; }
        }

        private ICollectionView _infoCollectionView;
        public ICollectionView InfoCollectionView
        {
            get { return _infoCollectionView; }
            set
            {
                _infoCollectionView = value;
                // Raising the change is needed because the view is replaced as a whole; without it
                // the grid would keep showing the old view.
                OnPropertyChanged("InfoCollectionView");
            }
        }
        #endregion //Import path replace strategy

        #region 最近备份记录

        /// <summary>
        /// Each log line holds four ';'-separated fields: time, file path, version and a cloud flag
        /// where "0" means local. A line with fewer fields or a bad path throws and is skipped by
        /// the empty catch.
        /// </summary>
        private void ReadBuRecentlyLog()
        {
            var localBackupDic = new Dictionary<string, RecentlyBackupPath>();
            var backupList = new List<RecentlyBackupPath>();
            var bloPath = Path.Combine(UrlHelper.AppDataLocalPath, "BUL");
            if (File.Exists(bloPath))
            {
                var sr = new StreamReader(bloPath, Encoding.Default);
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    try
                    {
                        var flds = line.Split(';');
                        var recentBuPath = new RecentlyBackupPath()
                        {
                            BackupTime = flds[0].SafelyConvertTo<DateTime>(),
                            BackupFileInfo = new FileInfo(flds[1]),
                            BackupVer = flds[2],
                            IsCloudBackup = flds[3] != "0"
                        };

                        // Entries are keyed by full path and only the newest is kept: lines for
                        // the same file at 10:00 and then 12:00 leave the 12:00 entry, and a later
                        // line with an equal time doesn't replace the first.
                        if (localBackupDic.ContainsKey(recentBuPath.BackupFileInfo.FullName))
                        {
                            if (localBackupDic[recentBuPath.BackupFileInfo.FullName].BackupTime < recentBuPath.BackupTime)
                            {
                                localBackupDic[recentBuPath.BackupFileInfo.FullName] = recentBuPath;
                            }
                        }
                        else
                        {
                            localBackupDic.Add(recentBuPath.BackupFileInfo.FullName, recentBuPath);
                        }
                    }
                    catch (Exception) { }
                }
                sr.Close();
            }
            if (RecentlyBackupPathList == null)
            {
                RecentlyBackupPathList = new List<RecentlyBackupPath>();
            }

            // Drops files that no longer exist, sorts newest first, copies each entry and keeps at
            // most ten, so a log naming twelve existing files shows the ten newest.
            backupList = localBackupDic.Values.Where(p => File.Exists(p.BackupFileInfo.FullName)).OrderByDescending(p => p.BackupTime).Select(p => new RecentlyBackupPath()
            {
                BackupTime = p.BackupTime,
                BackupFileInfo = p.BackupFileInfo,
                BackupVer = p.BackupVer,
                IsCloudBackup = p.IsCloudBackup
            }).Take(10).ToList();

            // Clearing and refilling keeps the same list instance that the collection view wraps.
            RecentlyBackupPathList.Clear();
            RecentlyBackupPathList.AddRange(backupList);

            InfoCollectionView = CollectionViewSource.GetDefaultView(RecentlyBackupPathList);
            // The view sorts by time as well, so the grid order holds even when the list order
            // changes.
            InfoCollectionView.SortDescriptions.Add(new SortDescription("BackupTime", ListSortDirection.Descending));
            InfoCollectionView.Refresh();
        }

        private void SelectItem_Click(object sender, RoutedEventArgs e)
        {
            var info = rootDG.SelectedItem as RecentlyBackupPath;
            if (info != null)
            {
                Select(info);
            }
        }

        /// <summary>
        /// Expects a non-null entry; it fills the path box, which enables the import button through
        /// TextChanged, and leaves only this entry marked as selected.
        /// </summary>
        public void Select(RecentlyBackupPath info)
        {
            ImportFilePath = info.BackupFileInfo.FullName;
            RecentlyBackupPathList.ForEach(r => r.IsSelected = false);
            info.IsSelected = true;
        }
        #endregion

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            // A missing file keeps the dialog open with a warning; setting DialogResult is what
            // closes it.
            if (!File.Exists(ImportFilePath))
            {
                MessageDialogView.ShowWarning(this, "抱歉，未找到有效文件，请重新选择导入文件。", MessageDialogButton.OK);
                return;
            }
            if (string.IsNullOrEmpty(ImportFilePath))
            {
                DialogResult = false;
                return;
            }
            DialogResult = true;
        }

        public void OpenBrowser()
        {
            var openBox = new Microsoft.Win32.OpenFileDialog
            {
                Filter = "备份文件(*.quabevo;*.db)|*.quabevo;*.db|所有文件(*.*)|*.*",
                Multiselect = false
            };
            var result = openBox.ShowDialog();

            // ShowDialog returns a nullable bool, so this branch runs only when it returns true.
            if (result != false)
            {
                // Setting the text also fires importFilePath_TextChanged, which sets the button
                // state as well.
                importFilePath.Text = openBox.FileName;
                impBtn.IsEnabled = !string.IsNullOrEmpty(importFilePath.Text);
            }

        }

        private void importFilePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(importFilePath.Text))
            {
                impBtn.IsEnabled = false;
                return;
            }
            impBtn.IsEnabled = true;
        }
    }
}
