/*
 * Applies a margin preset to the current sheet's print settings when the change-page-margin
 * command runs. The command stays disabled while no sheet is current, and a parameter that is not
 * a PageMarginSetting is ignored.
 */
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class ChangePageMarginBinding : SpreadCommandBindingBase
    {
        public ChangePageMarginBinding()
        {
            this.Command = DesignerCommands.ChangePageMargin;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.CurrentSheet != null);
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null && e.Parameter is PageMarginSetting)
            {
                PageMarginSetting setting = e.Parameter as PageMarginSetting;
                // Each margin is multiplied by 100 and truncated to int, the reverse of the
                // divide-by-100 in ChangePageSetup. For example, 0.756 becomes 75.6 and then 75,
                // so only two decimal places are kept.
                this.CurrentSheet.PrintInfo.Margin = new GrapeCity.Windows.SpreadSheet.Data.Margins()
                {
                    Top = (int)(setting.Top * 100.0),
                    Bottom = (int)(setting.Bottom * 100.0),
                    Left = (int)(setting.Left * 100.0),
                    Right = (int)(setting.Right * 100.0),
                    Footer = (int)(setting.Footer * 100.0),
                    Header = (int)(setting.Header * 100.0),
                };
            }
        }
    }
}
