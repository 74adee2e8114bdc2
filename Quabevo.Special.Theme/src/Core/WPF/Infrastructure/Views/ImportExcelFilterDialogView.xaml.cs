/*
 * Lets the user pick an Excel 2003 (.xls) file to import, or save a copy of a template workbook,
 * from a window owned by whichever application window is active. Browsing fills the path box. Both
 * OpenBrowser and the box's TextChanged handler keep the import button enabled only while the path
 * is non-empty. Import_Click closes the window with DialogResult true only when the path names an
 * existing file, and the caller then reads ImportFilePath. Download_Click copies the file named by
 * DownloadTemplateFileNameEn out of ExcelHelper.TemplatePath and reports the saved path through
 * SetImportCustomTitle.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Special.Theme.Views;
using Microsoft.Win32;

namespace Quabevo.Core.WPF.Infrastructure.Views
{
    /// <summary>
    /// ImportExcelFilterDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportExcelFilterDialogView : Window, INotifyPropertyChanged
    {
        #region Construction

        public ImportExcelFilterDialogView()
        {
            InitializeComponent();
            // Kept out of the taskbar so only the owner window appears there.
            this.ShowInTaskbar = false;

            // Prefers the currently active window as owner and falls back to MainWindow; if both
            // are null the dialog gets no owner and no Activated handler.
            var wnd = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
                ?? Application.Current.MainWindow;

            if (wnd != null)
            {
                this.Owner = wnd;
                // Whenever the owner is activated, OwnerDeactive activates this window again, so
                // clicking the owner brings the dialog back in front.
                wnd.Activated += this.OwnerDeactive;
            }
        }

        public void OwnerDeactive(object sender, EventArgs e)
        {
            this.Activate();
        }

        #endregion

        #region Bind Properties For View
        /// <summary>
        /// Reads and writes the text of the discription control directly, so there is no backing
        /// field and no change notification.
        /// </summary>
        public string Discription
        {
            get { return this.discription.Text; }
            set { this.discription.Text = value; }
        }

        public string DownloadTemplateFileNameCn
        {
            get { return this.downloadDiscription.Content as string; }
            set { this.downloadDiscription.Content = value; }
        }

        private string _downloadTemplateFileNameEn;
        /// <summary>
        /// Unlike the two properties above, this one has its own backing field and raises
        /// PropertyChanged; Download_Click uses it as the template's file name.
        /// </summary>
        public string DownloadTemplateFileNameEn
        {
            get { return this._downloadTemplateFileNameEn; }
            set
            {
                _downloadTemplateFileNameEn = value;
                OnPropertyChanged("DownloadTemplateFileNameEn");
            }
        }

        /// <summary>
        /// Used only as the initial file name offered by the save dialog.
        /// </summary>
        public string DownloadDefaultFileName { get; set; }

        /// <summary>
        /// Optional callback invoked with the saved file's full path after a template copy
        /// succeeds; when null, nothing is called.
        /// </summary>
        public Action<String> SetImportCustomTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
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

        private void OpenBrowser()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = "Excel 2003(*.xls)|*.xls",
                Multiselect = false
            };

            // A false result means the user cancelled, leaving the current path and button state
            // unchanged.
            bool? result = openFileDialog.ShowDialog();
            // Get the selected file name and display in a TextBox
            if (result == false)
            {
                return;
            }

            // Setting Text also fires importFilePath_TextChanged, which applies the same enable
            // rule as the lines below.
            this.importFilePath.Text = openFileDialog.FileName;
            // 文件选择成功后再导入按钮可用
            if (string.IsNullOrEmpty(this.importFilePath.Text))
            {
                this.impBtn.IsEnabled = false;
                return;
            }
            this.impBtn.IsEnabled = true;
        }

        #endregion

        #region Event CallBacks
        public string ImportFilePath
        {
            get { return this.importFilePath.Text; }
            set { this.importFilePath.Text = value; }
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            // File.Exists returns false for null or empty strings, so an empty path also gets this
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
            // Setting DialogResult closes the window and makes ShowDialog return true to the
            // caller.
            this.DialogResult = true;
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

        private void Download_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = "Excel 2003(*.xls)|*.xls"
            };
            saveFileDialog.FileName = this.DownloadDefaultFileName;
            bool? result = saveFileDialog.ShowDialog();

            if (result == false)
            {
                return;
            }
            try
            {
                // Joins the template folder and file name with a backslash; for example, folder T
                // and name a.xls give T\a.xls.
                FileInfo templatePath = new FileInfo(string.Format("{0}\\{1}",ExcelHelper.TemplatePath,this.DownloadTemplateFileNameEn));
                // Overwrite is true, so an existing file at the chosen location is replaced.
                templatePath.CopyTo(saveFileDialog.FileName, true);
                if (SetImportCustomTitle != null) SetImportCustomTitle(saveFileDialog.FileName);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Only IO and access errors, such as a destination file held open by another
                // program, are reported here; any other exception propagates out of the click
                // handler.
                MessageBox.Show("下载错误，请检查目标文件是否被占用！");
            }
        }
        #endregion
    }
}
