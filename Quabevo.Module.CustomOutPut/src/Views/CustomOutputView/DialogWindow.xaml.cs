/*
 * Hosts a designer control in a window with OK, Cancel and Close buttons whose captions come from
 * the language resources and whose visibility callers toggle. OK asks the assigned dialog control
 * to validate, runs its command with its value and ends the dialog with a true result; Cancel and
 * Close end it without one. Static members also save custom print margins and page settings as
 * JSON under the local application data folder.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Views.PrintView;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using System.IO;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    public partial class DialogWindow :Window ,IDesignerDialog
    {
        public DialogWindow(Window sWindow)
        {
            InitializeComponent();
            // With no owner passed, the shell's main view becomes owner so the dialog stays tied
            // to the application window.
            this.Owner = sWindow ?? (ClassFactory.GetInstance<IShellViewModel>() as IViewModel).SelfView;
            //设置资源
            InitResources();
            if (this.Owner != null)
            {
                var subView = this.Owner as CustomOutPutDialogueView;
                if (subView != null)
                {
                    // Routed commands bubble through the element tree, which does not reach the
                    // owner window, so copying the owner's bindings lets commands raised inside
                    // this dialog run the owner's handlers.
                    this.CommandBindings.AddRange(subView.CommandBindings);
                }
            }
            //去掉在任务栏的现实
            ShowInTaskbar = false;
            //去掉关闭弹出框
            buttonClose.Click += new RoutedEventHandler(this.ButtonClose_Click);
            buttonCancel.Click += new RoutedEventHandler(this.buttonCancel_Click);
        }
        private void InitResources()
        {
            this.buttonOk.Content = LanguageReader.GetValue("Ok");
            this.buttonCancel.Content = LanguageReader.GetValue("Cancel");
            this.buttonClose.Content = LanguageReader.GetValue("Close");

        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        public bool ShowOkButton
        {
            // Only Visible counts as shown: a Hidden button reads false, and since the setter
            // compares against this getter, setting false on a Hidden button leaves it Hidden
            // rather than Collapsed.
            get { return this.buttonOk.Visibility == Visibility.Visible ? true : false; }
            set
            {
                if (value != ShowOkButton)
                {
                    this.buttonOk.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 确定按钮显示的文本
        /// </summary>
        public string OkButtonText
        {
            // Returns null whenever Content holds something other than a string.
            get { return this.buttonOk.Content as string; }
            set { this.buttonOk.Content = value; }
        }
        public bool ShowCancelButton
        {
            get { return this.buttonCancel.Visibility == Visibility.Visible ? true : false; }
            set
            {
                if (value != ShowCancelButton)
                {
                    this.buttonCancel.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        public bool ShowCloseButton
        {
            get { return this.buttonClose.Visibility == Visibility.Visible ? true : false; }
            set
            {
                if (value != ShowCloseButton)
                {
                    this.buttonClose.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Supplies ValidateValue, Command and Value for the OK button, so it must be assigned
        /// before OK is pressed.
        /// </summary>
        private IDesignerDialogControl cmc;
        public IDesignerDialogControl DialogControl
        {
            get { return cmc; }
            set { cmc = value; }
        }

        internal void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            IDesignerDialogControl dilog = this.DialogControl;
            // A failed validation leaves the window open with no result so the user can correct
            // the input.
            if (dilog.ValidateValue())
            {
                try
                {
                    if (dilog != null && dilog.Command != null)
                    {
                        dilog.Command.Execute(dilog.Value);
                    }
                    // Setting DialogResult closes a modal dialog and makes ShowDialog return true;
                    // the command runs first, so a throwing command skips this.
                    this.DialogResult = true;
                }
                catch (Exception)
                {
                    // A failure in the command, or in setting the result on a non-modal window,
                    // just closes the window, so ShowDialog returns false.
                    this.Close();
                }
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // Assigning DialogResult already closes a modal dialog; when the window was not
                // shown modally the assignment throws and the Close in the catch covers it.
                this.DialogResult = false;
                this.Close();
                return;
            }
            catch (Exception)
            {
                this.Close();
              
            }
        }
        //关闭弹出
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so a modal caller gets false, as with Cancel.
            this.Close();
        }

        #region 页面边距和打印页数设置，打开关闭窗口状态保存
        public static string FilePathOfCustomPrintMargins
        {
            get
            {
                // Rebuilt on each read from AppDataLocalPath; the file name has no extension.
                string strCustomPrintMargins = System.IO.Path.Combine(UrlHelper.AppDataLocalPath, "CPM");
                return strCustomPrintMargins;
            }
        }

        /// <summary>
        /// Lets callers check for saved margins before reading them, since nothing exists until
        /// SaveCustomPrintMargins runs.
        /// </summary>
        public static bool IsFileOfCustomPrintMarginsExist => File.Exists(FilePathOfCustomPrintMargins);
        public static void SaveCustomPrintMargins(CustomPringMargins info)
        {
            string strMarginInfo = JsonConvertHelper.SerializeObject(info);
            // FileMode.Create replaces any earlier file, and BinaryWriter.Write(string) puts a
            // length prefix before the UTF-8 text, so the file must be read back with
            // BinaryReader.ReadString rather than as plain JSON.
            using (var editWriter = new BinaryWriter(new FileStream(FilePathOfCustomPrintMargins, FileMode.Create)))
            {
                editWriter.Write(strMarginInfo);
            }
        }
        public static string FilePathOfCustomPrintPage
        {
            get
            {
                string strCustomPrintPage = System.IO.Path.Combine(UrlHelper.AppDataLocalPath, "CPP");
                return strCustomPrintPage;
            }
        }

        public static bool IsFileOfCustomPrintPageExist => File.Exists(FilePathOfCustomPrintPage);
        public static void SaveCustomPrintPage(CustomPrintPage info)
        {
            string strCustomPrintPage = JsonConvertHelper.SerializeObject(info);
            // Stored the same way as the margins: length-prefixed JSON that overwrites any
            // existing file.
            using (var editWriter = new BinaryWriter(new FileStream(FilePathOfCustomPrintPage, FileMode.Create)))
            {
                editWriter.Write(strCustomPrintPage);
            }
        }
        #endregion
    }
}
