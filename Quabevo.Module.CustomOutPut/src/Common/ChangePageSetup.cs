/*
 * Records the margins of an edited PrintInfo as a custom preset in the current spread's margin
 * list. CommandExecuted accepts only a PrintInfo parameter and passes it to
 * UpdatePageSetupSettings. That method scales the margins back to preset units and looks for a
 * preset with the same six values. If it finds none, it replaces the previous last-custom entry
 * with a new one at the front of the list.
 */
using System.Windows.Input;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.Module.CustomOutPut.Common
{
    internal class ChangePageSetup : SpreadCommandBindingBase
    {
        public ChangePageSetup()
        {
            this.Command = DesignerCommands.ChangePageSetup;
        }

        protected override void CanCommandExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (this.CurrentSpread != null);
        }

        protected override void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            PrintInfo info = e.Parameter as PrintInfo;
            if (info != null)
            {
                this.UpdatePageSetupSettings(info);
            }
        }

        private void UpdatePageSetupSettings(PrintInfo printInfo)
        {
            // The preset list is taken from the CurrentSpread object stored in the shared
            // EditingContext items.
            CurrentSpread currentSpread = EditingContext.Instance.Items.GetValue(typeof(CurrentSpread)) as CurrentSpread;

            // Dividing by 100 reverses the scaling in ChangePageMarginBinding, so a stored Top of
            // 75 becomes 0.75 here.
            PageMarginSetting pageMarginSetting = new PageMarginSetting()
            {
                ImagePath = "pack://application:,,,/SpreadSheetDesigner;component/Images/PageMarginCustom.png",
                Name = GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.RibbonPageLayoutTab_LastCustomSettingMargin,
                Top = (double)printInfo.Margin.Top / 100.0,
                Bottom = (double)printInfo.Margin.Bottom / 100.0,
                Left = (double)printInfo.Margin.Left / 100.0,
                Right = (double)printInfo.Margin.Right / 100.0,
                Header = (double)printInfo.Margin.Header / 100.0,
                Footer = (double)printInfo.Margin.Footer / 100.0,
            };
            bool present = false;
            // The loop starts at index 1, so a preset at index 0 is never compared and a match
            // there does not count as present.
            for (var i = 1; i < currentSpread.PageMarginSettings.Count; i++)
            {
                PageMarginSetting setting = currentSpread.PageMarginSettings[i];
                if(pageMarginSetting.Top == setting.Top && pageMarginSetting.Bottom == setting.Bottom && pageMarginSetting.Left == setting.Left && pageMarginSetting.Right == setting.Right && pageMarginSetting.Header == setting.Header && pageMarginSetting.Footer == setting.Footer)
                {
                    present = true;
                    break;
                }
            }
            if (!present)
            {
                // At most one entry carrying the last-custom name is removed. The break right
                // after Remove ends the foreach, which must not keep enumerating a list that
                // changed inside it.
                foreach (PageMarginSetting setting in currentSpread.PageMarginSettings)
                {
                    if (setting.Name == GrapeCity.Windows.SpreadSheet.Design.Properties.Resources.RibbonPageLayoutTab_LastCustomSettingMargin)
                    {
                        currentSpread.PageMarginSettings.Remove(setting);
                        break;
                    }
                }
                currentSpread.PageMarginSettings.Insert(0, pageMarginSetting);
            }
        }

    }
}
