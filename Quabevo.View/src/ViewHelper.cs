/*
 * Static helpers for screens that save a downloaded export, guard actions behind checks and build
 * a readable call stack. The export path shows a dialog, writes the response bytes to the chosen
 * path and opens the file, warning on I/O failure. The check-warehouse bill checks either ask a
 * container-resolved service directly and warn, or send a validation request and run a callback
 * from its response handler. The selection guards show the "PleaseSelectMsg" popup and return
 * false when nothing is selected.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Special.Theme.Views;

namespace Quabevo.View
{
    public class ViewHelper
    {
        /// <summary>
        /// 导出: the file a list's export request brought back is saved where the user picks, then opened.
        /// </summary>
        public static void SaveExportedExcel(ScreenViewModel screen, QuabevoDownloadResponse response)
        {
            // The filter offers only .xls, and the suggested name comes from the name carried by
            // the download response.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "Excel 2003(*.xls)|*.xls",
                FileName = response.FileName
            };
            var dialogResult = saveFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so both null and false count as a cancel:
            // nothing is written and no message is shown.
            if (!dialogResult.HasValue || !dialogResult.Value)
            {
                return;
            }
            screen.MessagePopUpPanel.Show("FileExportSuccessfullyMsg");
            try
            {
                var bytesExport = response.Data;
                // FileMode.Create overwrites any existing file at the chosen path, and the using
                // block closes the stream before ExcelHelper opens the file.
                using (FileStream file = new FileStream(saveFileDialog.FileName, FileMode.Create))
                {
                    file.Write(bytesExport, 0, bytesExport.Length);
                }
                ExcelHelper.OpenExcel(saveFileDialog.FileName);
            }
            catch (IOException)
            {
                // Only IOException is caught here, and any other exception from writing or opening
                // passes to the caller.
                MessageDialogView.ShowWarning(screen.SelfView, "DownloadImportErrorMsg");
            }
        }

        public static bool IsExistPrimaryNo(SystemModule module, long id, string primaryNo, Window owner)
        {
            return false;
        }

        /// <summary>
        /// Builds a text trace of the current call stack, one line per frame, headed by a fixed
        /// first line.
        /// </summary>
        private static string GetStackTrace()
        {
            var result = "get stack trace myself: \r\n";

            var trace = new StackTrace();

            var frames = trace.GetFrames();

            // With no frames the result is an empty string, not even the header.
            if (frames == null)
            {
                return string.Empty;
            }

            // Skip(1) drops the frame of this method itself, and the loop stops at the first frame
            // whose IL offset is unknown.
            foreach (var frame in frames.Skip(1))
            {
                if (frame.GetILOffset() == StackFrame.OFFSET_UNKNOWN)
                {
                    break;
                }

                var method = frame.GetMethod();

                // For a method N.C.Foo(int a, string b) this builds "    在N.C.Foo(Int32 a,String
                // b," and the trim below makes it "    在N.C.Foo(Int32 a,String b)".
                var currentTrace = $"    在{method.DeclaringType.FullName}.{method.Name}(";

                foreach (var parameter in method.GetParameters())
                {
                    currentTrace += $"{parameter.ParameterType.Name} {parameter.Name},";
                }

                currentTrace = currentTrace.TrimEnd(',') + ")\r\n";

                result += currentTrace;
            }

            return result;
        }

        static Func<QuabevoResponseInfoBase> requestFactory;

        /// <summary>
        /// 盘点单是否全部结束，未结束时弹出提示（同 ContainerReceiverBillManagerViewModel.IsAllBillsFinished）
        /// </summary>
        public static bool IsCheckBillFinished(Window owner)
        {
            // The service is resolved from the container on every call rather than kept.
            if (!Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.Data.Service.ICheckWarehouseBillInfoService>().IsAllBillsFinished())
            {
                Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(owner, "有正在进行中的盘点单，请先结束盘点再操作哦！", Quabevo.Special.Theme.Views.MessageDialogButton.OK);
                // Returning false after the warning lets the caller stop its operation.
                return false;
            }
            return true;
        }

        public static void IsCheckBillFinished(ScreenViewModel screeViewModel, Action actionWhenCheckBillFinished)
        {
            // The validation request is sent with a null argument, and the action runs only inside
            // the response handler given to SaftyInvoke.
            screeViewModel.QuabevoRequest(() => QuabevoCheckWarehouseRequestInfo.ValidateEnterare(null),
                x => x.SaftyInvoke(quabevoResponse =>
                {
                    actionWhenCheckBillFinished();
                }));
        }

        public static void ShowCustomSerialNumSettingOnce()
        {
        }

        public static bool HasItemSelected<T>(T info, PopUpPanelControl messagePopUpPanel) where T : Entity
        {
            if (info == null)
            {
                messagePopUpPanel.Show("PleaseSelectMsg");
                return false;
            }
            return true;
        }

        public static bool HasItemsSelected<T>(IEnumerable<T> infos, PopUpPanelControl messagePopUpPanel) where T : Entity
        {
            // A null sequence and an empty one both count as no selection, and Any() reads at most
            // one element.
            if (infos == null || !infos.Any())
            {
                messagePopUpPanel.Show("PleaseSelectMsg");
                return false;
            }
            return true;
        }

        internal static bool MakeCoding_Rule()
        {
            return true;
        }
    }
}
