/*
 * A modal window lets the user pick a local .xls file to import for a module, and download that
 * module's import template. The constructors attach it to an owner window and set texts from the
 * module's display name. The import button is enabled only while the path box holds text, and
 * Import closes the window with a true result only when the file exists. The chosen path is read
 * back through ImportFilePath. Download runs through LoadingHelper with this window as the
 * ILoadingV2 view, whose loading properties raise PropertyChanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Special.Theme.Views;
using Microsoft.Win32;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.ComponentModel;

namespace Quabevo.View.ListImportExport
{
    /// <summary>
    /// ImportExcelFilterDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class ImportExcelFilterDialogView : Window, INotifyPropertyChanged, ILoadingV2
    {
        /// <summary>
        /// Set only by the module constructor, and read by Download_Click to choose which template
        /// to request.
        /// </summary>
        private SystemModule _module;
        public Action<string> SetImportCustomTitle;

        public ImportExcelFilterDialogView()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            // The owner is the first active window, or else MainWindow; if neither exists, the
            // dialog gets no owner and no Activated handler.
            var owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (owner == null)
                owner = Application.Current.MainWindow;
            if (owner != null)
            {
                Owner = owner;
                // Whenever the owner becomes active, OwnerDeactive re-activates this dialog so it
                // stays in front of the owner.
                owner.Activated += OwnerDeactive;
            }
        }

        public ImportExcelFilterDialogView(SystemModule module) : this()
        {
            _module = module;
            // The display name feeds the title, the download label and the switch below; for any
            // name other than the three cases, kingInfo3 keeps the text set in XAML.
            var moduleChinese = ModuleConfig.ModuleChsName[module];
            Title = "导入" + moduleChinese+"信息";
            downloadDiscription.Content = moduleChinese+ "导入模板";
            switch (moduleChinese)
            {
                case "物品":
                    kingInfo3.Text = "3、若物品编号相同，导入后会直接覆盖";
                    break;
                case "供应商":
                    kingInfo3.Text = "3、若供应商名称相同，导入后会直接覆盖";
                    break;
                case "客户":
                    kingInfo3.Text = "3、若客户名称相同，导入后会直接覆盖";
                    break;
            }
        }
        /// <summary>
        /// Reads and writes the text box directly, so setting it from code also raises
        /// importFilePath_TextChanged and updates the import button.
        /// </summary>
        public string ImportFilePath
        {
            get { return importFilePath.Text; }
            set { importFilePath.Text = value; }
        }
        public void OwnerDeactive(object sender, EventArgs e)
        {
            this.Activate();
        }
        private void Browser_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Excel 2003(*.xls)|*.xls";
            dlg.Multiselect = false;
            var result = dlg.ShowDialog();
            // Only an explicit cancel (false) returns early and keeps the previous path; a null
            // result falls through to copy FileName.
            if (result.HasValue && !result.Value) return;
            importFilePath.Text = dlg.FileName;
            if (string.IsNullOrEmpty(importFilePath.Text))
            {
                impBtn.IsEnabled = false;
            }
            else
            {
                impBtn.IsEnabled = true;
            }
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            // A missing file shows a warning and leaves the dialog open, so the user can choose
            // again without closing it.
            if (!File.Exists(ImportFilePath))
            {
                MessageDialogView.ShowWarning(this, "抱歉，未找到有效文件，请重新选择导入文件。");
                return;
            }
            if (string.IsNullOrEmpty(ImportFilePath))
            {
                DialogResult = false;
                return;
            }
            // Setting DialogResult closes a window shown with ShowDialog, and that call returns
            // true.
            DialogResult = true;
        }

        /// <summary>
        /// Enables the import button only for non-empty text, whether the user typed it or code set
        /// it.
        /// </summary>
        private void importFilePath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(importFilePath.Text))
            {
                impBtn.IsEnabled = false;
            }
            else
            {
                impBtn.IsEnabled = true;
            }
        }

        private void Download_Click(object sender, RoutedEventArgs e)
        {
            // The product template is the fallback; only 供应商, 客户, 销售订单 and 采购订单 replace it, so any
            // other module downloads the product template.
            Func<QuabevoDownloadResponse> getDownLoadFileMethod = QuabevoProductRequestInfo.DownloadTemplate;
            if (_module == SystemModule.供应商)
            {
                getDownLoadFileMethod = QuabevoSupplierRequestInfo.DownloadTemplate;
            }
            else if (_module == SystemModule.客户)
            {
                getDownLoadFileMethod = QuabevoCustomerRequestInfo.DownloadTemplate;
            }
            else if (_module == SystemModule.销售订单)
            {
                getDownLoadFileMethod = QuabevoSaleOrderRequestInfo.DownloadTemplate;
            }
            else if (_module == SystemModule.采购订单)
            {
                getDownLoadFileMethod = QuabevoPurchaseOrderRequestInfo.DownloadTemplate;
            }
            // This window is passed as the loading view, together with the request delegate and a
            // callback that hands the result to SaftyInvoke.
            LoadingHelper.QuabevoRequest(this, getDownLoadFileMethod, x =>
            {
                x.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse =>
                    {
                        SaveFileDialog dlg = new SaveFileDialog();
                        dlg.Filter = "Excel 2003(*.xls)|*.xls";
                        // The save dialog proposes the file name from the response, and cancelling
                        // it writes nothing.
                        dlg.FileName = quabevoResponse.FileName;
                        var result = dlg.ShowDialog();

                        if (result.HasValue && !result.Value)
                            return;

                        try
                        {
                            // FileMode.Create overwrites an existing file. IOException and
                            // UnauthorizedAccessException are caught; other failures propagate.
                            using (FileStream fs = new FileStream(dlg.FileName,
                                FileMode.Create))
                            {
                                fs.Write(quabevoResponse.Data, 0, quabevoResponse.Data.Length);
                            }
                        }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                        {
                            MessageBox.Show("下载错误，请检查目标文件是否被占用！");
                        }
                    }
                    );
            });
        }

        #region INotifyPropertyChanged实现
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called by the IsLoading, LoadingMsg and IsNetError setters with literal names, so
        /// renaming a property means updating its string too.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>自身视图</summary>
        public Window SelfView { get { return this; } }

        private bool _isLoading;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool IsLoading
        {
            get { return this._isLoading; }
            set
            {
                this._isLoading = value;
                this.OnPropertyChanged("IsLoading");
            }
        }

        private string _loadingMsg;
        public string LoadingMsg
        {
            get { return this._loadingMsg; }
            set
            {
                this._loadingMsg = value;
                this.OnPropertyChanged("LoadingMsg");
            }
        }

        private bool _isNetError;
        public bool IsNetError
        {
            get { return this._isNetError; }
            set
            {
                this._isNetError = value;
                this.OnPropertyChanged("IsNetError");
            }
        }


        /// <summary>
        /// 不显示界面
        /// </summary>
        public bool IsNoShowDialog { get; set; }
    }
}
