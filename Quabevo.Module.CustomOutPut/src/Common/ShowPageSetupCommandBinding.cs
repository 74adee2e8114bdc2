/*
 * Opens the page setup dialog for the current sheet and hands it the sheet's own PrintInfo. There
 * is no enable override here, so the base binding decides when the command is available.
 */
using GrapeCity.Windows.SpreadSheet.UI;
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.Module.CustomOutPut.Views.PrintView;
using GrapeCity.Windows.SpreadSheet.Design.Properties;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class ShowPageSetupCommandBinding : SpreadCommandBindingBase
    {
        public ShowPageSetupCommandBinding()
        {
            this.Command = (ICommand)DesignerCommands.ShowPageSetupDialog;
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            PrintInfo style = this.CreatePrintInfo();
            PageSetupControl pageSetupControl = new PageSetupControl(style);
            // The control's page view is selected before display, and ShowDialog then blocks until
            // the modal window closes.
            pageSetupControl.SelectedView = pageSetupControl.PageView;
            new DialogWindow(null) { Title = Resources.PageSetupDialog_Title, DialogControl = pageSetupControl }.ShowDialog();
        }

        private PrintInfo CreatePrintInfo()
        {
            var worksheet = this.CurrentSheet;
            // Returns the live PrintInfo object that the sheet holds, not a new one.
            return worksheet.PrintInfo;
        }
    }
}
