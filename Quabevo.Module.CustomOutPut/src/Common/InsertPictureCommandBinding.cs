/*
 * Lets the user pick one or more image files and places them as pictures on the active sheet. The
 * chosen files are checked one by one for size, extension and existence. The first failure shows a
 * warning and stops the check, and then none of the files are added. Accepted pictures are laid
 * out diagonally from the active cell and named by their file name, or by a generated PictureN
 * name when that name is already taken.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Collections.Generic;
using Microsoft.Win32;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class InsertPictureCommandBinding : SpreadCommandBindingBase
    {
        /// <summary>
        /// Owner window for the warning dialogs.
        /// </summary>
        private Window SelfView;
        public InsertPictureCommandBinding(Window self, GcSpreadSheet gcSpread)
            :base(gcSpread)
        {
            SelfView = self;
            Command = DesignerCommands.InsertPicture;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.DefaultExt = "All Pictures (*.bmp;*.png;*.gif;*.jpg;*.jpeg)|*.bmp;*.png;*.gif;*.jpg;*.jpeg";
            fileDialog.Filter = "All files (*.*)|*.*|All Pictures (*.bmp;*.png;*.gif;*.jpg;*.jpeg)|*.bmp;*.png;*.gif;*.jpg;*.jpeg|Windows Bitmap (*.bmp)|*.bmp|Portable Network Graphics (*.png)|*.png|Graphics Interchange Format (*.gif)|*.gif|JPEG File Interchange Format (*.jpg;*.jpeg)|*.jpg;*jpeg";
            // FilterIndex is one-based, so the dialog opens on the All Pictures entry rather than
            // All files.
            fileDialog.FilterIndex = 2;
            fileDialog.Multiselect = true;
            bool allowed = true;
            // The blur stays on while the dialog is open and is reset on both the confirm path and
            // the cancel path.
            ViewManager.ApplyBlurEffect();
            if (fileDialog.ShowDialog() == true)
            {
                ViewManager.ResetWindowEffect();
                if ((fileDialog.FileNames != null) && (fileDialog.FileNames.Length > 0))
                {
                    string[] fileNames = fileDialog.FileNames;
                    string[] safeFileNames = fileDialog.SafeFileNames; 
                    foreach (string fileName in fileNames)
                    {
                        FileInfo fileInfo = new FileInfo(fileName);
                        // The limit is 1024*1024 = 1,048,576 bytes, the 1M named in the warning
                        // text.
                        if (fileInfo.Length > 1024*1024)
                        {
                            MessageDialogView.ShowWarning(SelfView, "上传图片最大为1M,请压缩处理后上传。");
                            allowed = false;
                            break;
                        }
                        else if (fileDialog.Filter.IndexOf(fileInfo.Extension, StringComparison.OrdinalIgnoreCase) <= -1 || !fileName.Remove(0, fileName.LastIndexOf('\\')).Contains("."))
                        {
                            // The extension test searches the whole Filter string, ignoring case,
                            // for the file's extension, such as ".png". The second test requires a
                            // dot in the part of the path from the last backslash onward.
                            MessageDialogView.ShowWarning(SelfView, "无法支持此种文件格式！");
                            allowed = false;
                            break;
                        }
                        else if (!fileInfo.Exists)
                        {
                            MessageDialogView.ShowWarning(SelfView, "文件不存在！");
                            allowed = false;
                            break;
                        }
                    }
                    // Pictures are added only when every file passed; one rejected file cancels
                    // the whole batch.
                    if(allowed)           
                        AddPictures(fileNames, safeFileNames);
                    // These refreshes run whether or not the pictures were added.
                    InvalidSelectedFloatingObjects();     
                    InvalidRibbon();
                }
            }
            else { ViewManager.ResetWindowEffect(); }
        }

        /// <summary>
        /// Adds each file as a picture. The first one has its top-left at the active cell, and each
        /// next one sits one row lower and one column further right. Three files starting at cell
        /// (2,3) land at (2,3), (3,4) and (4,5).
        /// </summary>
        private void AddPictures(string[] fileNames, string[] safeFileNames)
        {
            int row = _gcSpreadp.ActiveSheet.ActiveCell.Row.Index;
            int column = _gcSpreadp.ActiveSheet.ActiveCell.Column.Index;
            // Floating objects are deselected first, so after the loop only the new pictures are
            // selected.
            SpreadActions.UnSelectAllFloatingObjects(_gcSpreadp.View, new ActionEventArgs());
            for (int i = 0; i < fileNames.Length; i++)
            {
                Uri uri = new Uri(fileNames[i]);
               
                string safeFileName = safeFileNames[i];
                // Rebuilt for every file, so names given to pictures added earlier in this loop
                // are counted too.
                Dictionary<string, string> safeFileNams = new Dictionary<string, string>();
                foreach (var picture in _gcSpreadp.ActiveSheet.Pictures)
                {
                    safeFileNams.Add(picture.Name, picture.Name);
                }
                // On a clash, the first free name from Picture1 upward is used. With pictures
                // named a.png and Picture1 present, another a.png becomes Picture2.
                if (safeFileNams.ContainsKey(safeFileName))
                {
                    int number = 1;
                    string pn = "Picture" + number.ToString();
                    for (int j = 0; j < Int32.MaxValue; j++)
                    {
                        if (safeFileNams.ContainsKey(pn))
                        {
                            number++;
                            pn = "Picture" + number.ToString();
                        }
                        else
                        {
                            safeFileName = pn;
                            break;
                        }
                    }
                }
                

                var bitmapImage = new BitmapImage(uri);
                // The picture takes the bitmap's own width and height, with zero offset inside its
                // anchor cell.
                Picture addedPicture = _gcSpreadp.ActiveSheet.AddPicture(safeFileName, uri, row, 0, column, 0, bitmapImage.Width, bitmapImage.Height);
                addedPicture.IsSelected = true;
                row++;
                column++;
            }
        }
    }
}
