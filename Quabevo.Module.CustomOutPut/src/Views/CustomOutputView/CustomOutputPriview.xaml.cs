/*
 * Shows a print preview of a spreadsheet print template filled with bill data, and lets the user
 * print, change page setup, or manage templates. When the window is created and loaded, the
 * template list is fetched for the data fill's module type, the template bytes are downloaded, and
 * a new GcSpreadSheet is opened from those bytes. The IPrintDataFill then clears the sheet, adds
 * custom fields and fills it, and gcPrintPreview renders the result. Page settings are saved as
 * XML and reapplied to the active sheet's PrintInfo. Add, copy and edit close the window, and
 * DialogResult plus IsCreate tell the caller what to do next.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Xaml;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Views.PrintView;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using Size = System.Windows.Size;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.Container;
using GrapeCity.Windows.SpreadSheet;


namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// CustomOutputPriview.xaml 的交互逻辑
    /// </summary>
    public partial class CustomOutputPriview : INotifyPropertyChanged, ILoadingV2
    {
        /// <summary>
        /// The sheet that is previewed and printed; View_Loaded and OpenSpreadSheet replace the
        /// caller's sheet with a freshly opened one, so Print and PrintConfig act on whichever
        /// sheet was built last.
        /// </summary>
        private GcSpreadSheet _gcspreadSheet;

        /// <summary>
        /// Supplies the module type used to filter templates and pick the log label, the page
        /// orientation, and the clear/add-field/fill steps run on every opened sheet.
        /// </summary>
        private readonly IPrintDataFill _printDataFill;

        /// <summary>
        /// Only its ExportExcelAction is used, by ExportExcel.
        /// </summary>
        private readonly PrintBuilder _printBuilder;

        //打印模版
        private PrintTemplateInfo _printTemplate;
        public PrintTemplateInfo PrintTemplate
        {
            get
            {
                return _printTemplate;
            }
        }

        /// <summary>
        /// Stays null unless AddTemplate sets it to true or CopyTemplate sets it to false, both
        /// just before closing with DialogResult false.
        /// </summary>
        public bool? IsCreate;

        public CustomOutputPriview(PrintBuilder printBuilder, PrintTemplateInfo printTemplate, GcSpreadSheet spreadSheet,
            IPrintDataFill printDataFill)
        {
            _printBuilder = printBuilder;
            _printDataFill = printDataFill;
            _printTemplate = printTemplate;
            _gcspreadSheet = spreadSheet;

            InitializeComponent();
            Init();
        }

        private void Init()
        {
            if (_printTemplate.IsDefault)
            {
                DeleteTemplateBtn.IsEnabled = false;
                SetTemplateBtn.IsEnabled = false;
                EditTemplateBtn.IsEnabled = false;
                // Raised because IsShowSetDefaultTemplateGuideKnown reads
                // SetTemplateBtn.IsEnabled, which was just changed.
                OnPropertyChanged("IsShowSetDefaultTemplateGuideKnown");
            }

            Title = LanguageReader.GetValue("PrintPreview") + " - " + _printTemplate.TemplateName;

            // The list arrives through an asynchronous request, so the combo box and button
            // caption are filled in from the callback, after the constructor has returned.
            GetAllTemplate(templates =>
            {
                templateComboBoxinit(templates);

                SetTemplateBtnContent();
            });
        }

        /// <summary>
        /// Built-in default templates cannot be deleted, edited or set as the custom default, so
        /// all three buttons follow IsDefault; the guide property is re-notified because it depends
        /// on the set button's enabled state.
        /// </summary>
        private void SetButtonStatus(PrintTemplateInfo file)
        {
            if (file.IsDefault)
            {
                DeleteTemplateBtn.IsEnabled = false;
                SetTemplateBtn.IsEnabled = false;
                EditTemplateBtn.IsEnabled = false;
            }
            else
            {
                DeleteTemplateBtn.IsEnabled = true;
                SetTemplateBtn.IsEnabled = true;
                EditTemplateBtn.IsEnabled = true;
            }
            OnPropertyChanged("IsShowSetDefaultTemplateGuideKnown");
        }

        private void templateComboBoxinit(IList<PrintTemplateInfo> templates)
        {
            // Clearing first keeps repeated refreshes (after set-default or delete) from adding
            // duplicates; a clear can leave the selection null, which the SelectionChanged handler
            // ignores.
            templateComboBox.Items.Clear();

            foreach (var template in templates)
            {
                templateComboBox.Items.Add(template);
            }

            // Matching is by name, not Id; setting SelectedItem raises SelectionChanged, which
            // downloads and previews that template, and if no name matches the selection is null
            // and the preview is not reloaded.
            templateComboBox.SelectedItem = templates.FirstOrDefault(tr => tr.TemplateName == _printTemplate.TemplateName);
        }

        private void templateComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var printTemplate = templateComboBox.SelectedItem as PrintTemplateInfo;
            // Null arrives when the items are cleared or no template matched, and is skipped.
            if (printTemplate == null) return;

            _printTemplate = printTemplate;

            SetButtonStatus(printTemplate);
            OpenSpreadSheet(printTemplate);
            SetTemplateBtnContent();
        }

        private void OpenSpreadSheet(PrintTemplateInfo printTemplate)
        {
            // All the sheet building below runs in the download callback, after the template bytes
            // come back.
            DownloadTemplate(printTemplate.Id, (bytes) =>
            {
                var spreadSheet = new GcSpreadSheet();
                using (var ms = new MemoryStream(bytes))
                {
                    spreadSheet.OpenXml(ms);
                }
                // Both the view's and the control's tab strips are hidden so only the active sheet
                // is shown.
                spreadSheet.View.TabStripVisibility = Visibility.Collapsed;
                spreadSheet.TabStripVisibility = Visibility.Collapsed;
                _gcspreadSheet = spreadSheet;
                Title = LanguageReader.GetValue("PrintPreview") + " - " + printTemplate.TemplateName;
                // Clear, add custom fields for this template's name, then fill, in that order, so
                // the data is written into a cleared sheet with the template's fields present.
                _printDataFill.ClearGrid(_gcspreadSheet, TemplateDataType.Load);
                _printDataFill.AddCustomField( spreadSheet ,printTemplate.TemplateName);
                _printDataFill.FillGrid(_gcspreadSheet);

                _gcspreadSheet.ActiveSheet.PrintInfo.ShowBorder = false;

                // This control is bound to the PrintInfo of the sheet built here. Each template
                // switch replaces it, and PrintConfig rebuilds it for the current sheet.
                _pageSetupControl = new PageSetupControl(_gcspreadSheet.ActiveSheet.PrintInfo);
                // Exceptions from setting up the tabs are swallowed so the preview below is still
                // rendered.
                try
                {
                    _pageSetupControl.SetPrintMarginsTab();
                    _pageSetupControl.SetPrintSheetTab();
                    _pageSetupControl.SetPageTab();
                }
                catch (Exception)
                {
                }
                
                gcPrintPreview.PrintPreview(_gcspreadSheet);
            });
        }

        /// <summary>
        /// Marking the mouse-down handled when the VIP check fails keeps the dropdown closed, so
        /// the template cannot be switched.
        /// </summary>
        private void templateComboBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vipAttribute = new VipPrintAuthAttribute();

            if (!vipAttribute.Execute())
                e.Handled = true;
        }
        /// <summary>
        /// Withdrawal logs under EnterBill, Order under OrderBill, and InOut, Direct and Other all
        /// under OutBill; any other module type leaves the label empty and writes no log entry.
        /// </summary>
        public void Print()
        {
            var strBillType=string.Empty;
            switch (_printDataFill.ModuleType)
            {
                case ModuleType.Withdrawal:
                    strBillType = LanguageReader.GetValue("EnterBill");
                    break;
                case ModuleType.InOut:
                    strBillType = LanguageReader.GetValue("OutBill");
                    break;
                case ModuleType.Direct:
                    strBillType = LanguageReader.GetValue("OutBill");
                    break;
                case ModuleType.Other:
                    strBillType = LanguageReader.GetValue("OutBill");
                    break;
                case ModuleType.Order:
                    strBillType = LanguageReader.GetValue("OrderBill");
                    break;
            }
            if(!string.IsNullOrEmpty(strBillType))
                BehaviorLogAttribute.Write(string.Format("{0}-打印", strBillType));

            // Printing only goes ahead when the active sheet's margins leave room on the paper.
            if (!CanPrint(_gcspreadSheet.ActiveSheet.PrintInfo)) return;

            _gcspreadSheet.Print();
        }

        /// <summary>
        /// Width is checked before height; the first failing check shows its warning and returns
        /// false, so at most one warning appears.
        /// </summary>
        public bool CanPrint(PrintInfo printInfo)
        {
            if (!CanPrintMarginLeftRight(_gcspreadSheet.ActiveSheet.PrintInfo))
            {
                MessageDialogView.ShowWarning(null, LanguageReader.GetValue("LeftAndRightCannotPrintMsg"),
                    MessageDialogButton.OK);
                return false;
            }

            if (!CanPrintMarginTopBottom(_gcspreadSheet.ActiveSheet.PrintInfo))
            {
                MessageDialogView.ShowWarning(null, LanguageReader.GetValue("UpAndDownCannotPrintMsg"),
                    MessageDialogButton.OK);
                return false;
            }
            return true;
        }
        /// <summary>
        /// The paper width must strictly exceed the two margins together: with width 850 and
        /// margins 425 and 425 the sum equals the width and the result is false.
        /// </summary>
        public bool CanPrintMarginLeftRight(PrintInfo printInfo)
        {
            return printInfo.PaperSize.Width > (printInfo.Margin.Left + printInfo.Margin.Right);
        }

        /// <summary>
        /// Same strict rule for height: height 1100 with margins 500 and 500 passes, with 550 and
        /// 550 it fails.
        /// </summary>
        public bool CanPrintMarginTopBottom(PrintInfo printInfo)
        {
            return printInfo.PaperSize.Height > (printInfo.Margin.Top + printInfo.Margin.Bottom);
        }
        /// <summary>
        /// Saved settings are loaded into the active sheet before the dialog opens; only a true
        /// result saves them back to the file and refreshes the preview, while false or null saves
        /// nothing.
        /// </summary>
        public void PrintConfig()
        {
            SetDefaultPrintInfo(_gcspreadSheet.ActiveSheet.PrintInfo);
            var result = ShowPrintDialog(_gcspreadSheet.ActiveSheet.PrintInfo);
            if (result != null && (bool)result)
            {
                SavePrintInfo(_gcspreadSheet.ActiveSheet.PrintInfo);
                gcPrintPreview.PrintPreview(_gcspreadSheet);
            }
        }

        /// <summary>
        /// A new PageSetupControl is built for the given PrintInfo, replacing the one made in
        /// OpenSpreadSheet, and opens on its page view inside a dialog owned by this window.
        /// </summary>
        private bool? ShowPrintDialog(PrintInfo printInfo)
        {
            _pageSetupControl = new PageSetupControl(printInfo);
            try
            {
                _pageSetupControl.SetPrintMarginsTab();
                _pageSetupControl.SetPrintSheetTab();
                _pageSetupControl.SetPageTab();
            }
            catch (Exception)
            {
            }
            _pageSetupControl.SelectedView = _pageSetupControl.PageView;
            var dialog=new DialogWindow(this)
            {
                Title = LanguageReader.GetValue("PrintSetting"),
                DialogControl = _pageSetupControl
            };
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Without a saved file nothing changes; otherwise only these eleven properties are copied,
        /// and properties not listed, such as ShowBorder, keep the sheet's values.
        /// </summary>
        private void SetDefaultPrintInfo(PrintInfo printInfo)
        {
            var savedPrintInfo = GetSavedPrintInfo();
            if (savedPrintInfo == null) return;

            printInfo.Orientation = savedPrintInfo.Orientation;
            printInfo.ZoomFactor = savedPrintInfo.ZoomFactor;
            printInfo.FitPagesTall = savedPrintInfo.FitPagesTall;
            printInfo.FitPagesWide = savedPrintInfo.FitPagesWide;
            printInfo.UseMax = savedPrintInfo.UseMax;
            printInfo.BestFitColumns = savedPrintInfo.BestFitColumns;
            printInfo.BestFitRows = savedPrintInfo.BestFitRows;
            printInfo.PaperSize = savedPrintInfo.PaperSize;
            printInfo.FirstPageNumber = savedPrintInfo.FirstPageNumber;
            printInfo.Margin = savedPrintInfo.Margin;
            printInfo.Centering = savedPrintInfo.Centering;
        }

        /// <summary>
        /// A missing file, or any read or deserialization error, gives null, so callers keep the
        /// sheet's current settings.
        /// </summary>
        private PrintInfo GetSavedPrintInfo()
        {
            var filePath = UrlHelper.GetPrintConfigPath();
            if (!File.Exists(filePath)) return null;

            try
            {
                using (Stream stream = new FileStream(filePath, FileMode.Open))
                {
                    var serializer = new XmlSerializer(typeof(PrintInfo));
                    return (PrintInfo)serializer.Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// FileMode.Create overwrites any earlier file; a failure is sent to the error log instead
        /// of being thrown, so PrintConfig still refreshes the preview.
        /// </summary>
        private void SavePrintInfo(PrintInfo printInfo)
        {
            try
            {
                var filePath = UrlHelper.GetPrintConfigPath();
                using (Stream stream = new FileStream(filePath, FileMode.Create))
                {
                    var serializer = new XmlSerializer(typeof(PrintInfo));
                    serializer.Serialize(stream, printInfo);
                }
            }
            catch (Exception exp)
            {
                QuabevoErrorLogInfo.New(0, 0, null, exp, QuabevoErrorLogType.StartConfig).Request();
            }
        }

        /// <summary>
        /// Does nothing when the builder has no export action.
        /// </summary>
        public void ExportExcel()
        {
            if (_printBuilder.ExportExcelAction != null)
                _printBuilder.ExportExcelAction();
        }

        //制定模版
        public void SetTemplate()
        {
            // The button caption chooses the request: the "SetDefaultTemplate" caption sends
            // CustomDefault, any other caption sends CustomNonDefault.
            var defaultType = SetTemplateBtn.Content.ToString() == LanguageReader.GetValue("SetDefaultTemplate")
                 ? PrintTemplateDefaultType.CustomDefault : PrintTemplateDefaultType.CustomNonDefault;
            LoadingHelper.QuabevoRequest(this, () => QuabevoCustomPrintRequestInfo.SetOrCancelDefault(_printTemplate.Id, defaultType),ar =>
                ar.SaftyInvoke(quabevoResponse =>
                {
                    // The caption has not changed since the request was sent, so this branch
                    // matches the choice made above; it is flipped before the list is reloaded
                    // with fresh IsCustomDefault flags.
                    if (SetTemplateBtn.Content.ToString() == LanguageReader.GetValue("SetDefaultTemplate"))
                    {
                        this.SetTemplateBtn.Content=LanguageReader.GetValue("CancelDefaultTemplate");
                        this.SetTemplateBtn.ToolTip = null;

                    }
                    else
                    {
                        this.SetTemplateBtn.Content=LanguageReader.GetValue("SetDefaultTemplate");
                        this.SetTemplateBtn.ToolTip = LanguageReader.GetValue("PrintLaterMsg");
                    }

                    GetAllTemplate(templates =>
                    {
                        templateComboBoxinit(templates);

                        MessagePopup.Show("SetSuccessfully");
                    });
                }));
        }
        /// <summary>
        /// The caption follows IsCustomDefault, and SetTemplate reads the caption back to decide
        /// which request to send, so the two must stay in step.
        /// </summary>
        private void SetTemplateBtnContent()
        {
            if (_printTemplate.IsCustomDefault)
            {
                SetTemplateBtn.Content = LanguageReader.GetValue("CancelDefaultTemplate");
                SetTemplateBtn.ToolTip = null;
            }
            else
            {
                SetTemplateBtn.Content = LanguageReader.GetValue("SetDefaultTemplate");
                SetTemplateBtn.ToolTip = LanguageReader.GetValue("PrintLaterMsg");
            }
        }
        //删除模版
        public void DeleteTemplate()
        {
            // Only an OK answer goes on to the delete request; any other result returns without
            // contacting the server.
            var dgResult = MessageDialogView.ShowDialog(this, "ConfirmDeleteAndCannotRecoveryMsg", LanguageReader.GetValue("PromptingMessage"), MessageDialogButton.OKCancel);
            if (dgResult != MessageDialogResult.OK)
            {
                return; //取消删除
            }

            LoadingHelper.QuabevoRequest(this, () => QuabevoCustomPrintRequestInfo.Delete(_printTemplate.Id), ar =>
                ar.SaftyInvoke(quabevoResponse =>
                {
                    MessagePopup.Show("Message_DeleteSuccessfully");
                    // A background task sleeps about one second after the success popup and then
                    // runs MoveToDefault on the UI thread.
                    WpfTask.FactoryStartNew(() =>
                    {
                        Thread.Sleep(1000);
                        UIThread.Invoke(MoveToDefault);
                    });
                }));
        }

        /// <summary>
        /// The first template in the refreshed list becomes current; it is assigned before the
        /// combo box is refilled so that the name match selects it, and it is then previewed.
        /// </summary>
        private void MoveToDefault()
        {
            GetAllTemplate(templates =>
            {
                _printTemplate = templates[0];
                templateComboBoxinit(templates);
                SetButtonStatus(_printTemplate);
                OpenSpreadSheet(_printTemplate);
            });
        }
        //编辑模版
        public void EditTemplate()
        {
            // The current template's bytes are opened in the editor dialog; OK takes the edited
            // template back and closes this window with DialogResult true, while cancel or null
            // leaves the preview open.
            DownloadTemplate(this._printTemplate.Id, bytes =>
            {
                _printTemplate.IsNew = false;
                var custom = new CustomOutPutDialogueView(_printTemplate, _printDataFill, bytes)
                {
                    Title = LanguageReader.GetValue("EditTemplate") + " - " + _printTemplate,
                };
                // The blur is applied before the modal editor opens and reset once it returns.
                ViewManager.ApplyBlurEffect();
                var result = custom.ShowDialog();
                ViewManager.ResetWindowEffect();
                if (result == null) return;
                if (result.Value == false) return;

                _printTemplate = custom._printTemplate;
                this.DialogResult = true;
                this.Close();
            });
        }
        //新建模板
        public void AddTemplate()
        {
            // After the VIP check the window closes with DialogResult false and IsCreate true,
            // asking the caller to create a new template.
            var vipAttribute=new VipPrintAuthAttribute();
            if(!vipAttribute.Execute()) return;

            this.DialogResult = false;
            IsCreate = true;
            this.Close();
        }

        public void CopyTemplate()
        {
            // Same as AddTemplate, except IsCreate false asks the caller to copy the current
            // template.
            var vipAttribute = new VipPrintAuthAttribute();
            if (!vipAttribute.Execute()) return;

            this.DialogResult = false;
            IsCreate = false;
            this.Close();
        }

        /// <summary>
        /// Runs the download through LoadingHelper with this window as the loading target, and
        /// passes the response's Data bytes to the callback.
        /// </summary>
        private void DownloadTemplate(long id, Action<byte[]> action)
        {
            LoadingHelper.QuabevoRequest(this, () => QuabevoCustomPrintRequestInfo.Download(id), ar =>
                ar.SaftyInvoke((QuabevoDownloadResponse quabevoResponse) =>
                {
                    var bytes = quabevoResponse.Data;
                    action(bytes);
                }));
        }
        /// <summary>
        /// Fetches the templates for the data fill's module type and passes the response's Infos
        /// list to the callback.
        /// </summary>
        private void GetAllTemplate(Action<IList<PrintTemplateInfo>> action)
        {
            LoadingHelper.QuabevoRequest(this, () => QuabevoCustomPrintRequestInfo.GetList(_printDataFill.ModuleType), ar =>
                ar.SaftyInvoke((QuabevoCustomPrintListResponse quabevoResponse) =>
                {
                    var templates = quabevoResponse.Infos;
                    action(templates);
                }));
        }

        #region 新手指引

        /// <summary>
        /// Settings are reloaded on each read; the guide shows only while it has not been dismissed
        /// and the set button is enabled, so it never shows for a built-in default template.
        /// </summary>
        public bool IsShowSetDefaultTemplateGuideKnown
        {
            get
            {
                var appsetting = AppSetting.LoadData();
                return !appsetting.SetDefaultTemplateGuideKnown && SetTemplateBtn.IsEnabled;
            }
        }

        /// <summary>
        /// Always false, so the new-template guide never shows.
        /// </summary>
        public bool IsShowNewTemplateGuideKnown
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Finds an AppSetting property by its exact name, sets it to true, saves, and raises
        /// "IsShow" plus the name; for example "SetDefaultTemplateGuideKnown" makes
        /// IsShowSetDefaultTemplateGuideKnown read false. An unknown name changes nothing.
        /// </summary>
        public virtual void GuideKnown(string guideType)
        {
            var gd = AppSetting.LoadData();
            var PropertyInfo = gd.GetType().GetProperties().ToList().FirstOrDefault(x => x.Name == guideType);
            if (PropertyInfo == null)
                return;
            PropertyInfo.SetValue(gd, true, BindingFlags.Public, null, null, null);
            gd.SaveData();
            this.OnPropertyChanged("IsShow" + guideType);
        }
        #endregion

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region ILoadingV2 成员

        private bool _isLoading;

        private string _loadingMsg;

        private bool _isNetError;

        public Window SelfView
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// This loading state, with LoadingMsg and IsNetError, is what this window exposes as
        /// ILoadingV2 when it passes itself to LoadingHelper; each setter raises PropertyChanged
        /// for the bindings.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }
            set
            {
                this._isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public string LoadingMsg
        {
            get
            {
                return this._loadingMsg;
            }
            set
            {
                this._loadingMsg = value;
                OnPropertyChanged("LoadingMsg");
            }
        }

        public bool IsNetError
        {
            get
            {
                return this._isNetError;
            }
            set
            {
                this._isNetError = value;
                OnPropertyChanged("IsNetError");
            }
        }

        #endregion

        private bool isNoShowDialog;

        public bool IsNoShowDialog
        {
            get { return this.isNoShowDialog; }
            set { this.isNoShowDialog = value; }
        }

        /// <summary>
        /// Replaced by OpenSpreadSheet on each template switch and by ShowPrintDialog on each
        /// page-setup dialog.
        /// </summary>
        private PageSetupControl _pageSetupControl;

        /// <summary>
        /// Builds the first preview for the current template; unlike OpenSpreadSheet it also hides
        /// grid lines and applies orientation and saved settings.
        /// </summary>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            
            DownloadTemplate(_printTemplate.Id, (bytes) =>
            {
                _gcspreadSheet = new GcSpreadSheet();
                using (var ms = new MemoryStream(bytes))
                {
                    _gcspreadSheet.OpenXml(ms);
                }
                _gcspreadSheet.ShowGridLine = false;
                _gcspreadSheet.View.TabStripVisibility = Visibility.Collapsed;
                _gcspreadSheet.TabStripVisibility = Visibility.Collapsed;
                _printDataFill.ClearGrid(_gcspreadSheet, TemplateDataType.Load);
                _printDataFill.AddCustomField( _gcspreadSheet, _printTemplate.TemplateName);
                _printDataFill.FillGrid(_gcspreadSheet);

                // The data fill's orientation is set first, and any saved file then overrides it:
                // if the fill gives Landscape and the saved file says Portrait, the preview uses
                // Portrait.
                _gcspreadSheet.ActiveSheet.PrintInfo.Orientation = _printDataFill.PageOrientation;
                _gcspreadSheet.ActiveSheet.PrintInfo.ShowBorder = false;

                SetDefaultPrintInfo(_gcspreadSheet.ActiveSheet.PrintInfo);
                gcPrintPreview.PrintPreview(_gcspreadSheet);
            });
        }
    }
}
