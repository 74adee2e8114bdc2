/*
 * Switches the current sheet's print orientation when the change-page-orientation command runs
 * with a PageOrientationSetting parameter, and is enabled only while a sheet is current.
 */
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class ChangePageOrientationBinding : SpreadCommandBindingBase
    {
        public ChangePageOrientationBinding()
        {
            this.Command = DesignerCommands.ChangePageOrientation;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.CurrentSheet != null);
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is PageOrientationSetting)
            {
                PageOrientationSetting setting = e.Parameter as PageOrientationSetting;
                // This is an exact, case-sensitive string match, so any other Name, including null
                // or "portrait", falls through to Landscape.
                if (setting.Name == "Portrait")
                    this.CurrentSheet.PrintInfo.Orientation = GrapeCity.Windows.SpreadSheet.Data.PrintPageOrientation.Portrait;
                else
                    this.CurrentSheet.PrintInfo.Orientation = GrapeCity.Windows.SpreadSheet.Data.PrintPageOrientation.Landscape;
            }
        }
    }
}
