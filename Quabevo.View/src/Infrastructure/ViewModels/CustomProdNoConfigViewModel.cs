/*
 * Lets the user choose how product numbers are coded. On initialization it loads the stored coding
 * rule from the common parameter service. If no rule is stored, it builds a fixed-format "Custom"
 * rule with a "WP" prefix. If products already carry custom numbers, it turns that rule into a
 * random-format rule with Isenable false and stores it at once. For a stored rule, it sets the
 * format flags from CodingRule and sets Isenable from the current product count. Save maps the
 * format choice back to CodingRule, inserts or updates the rule depending on whether one is
 * stored, shows a popup and closes.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.Infrastructure;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Infrastructure;
using Caliburn.Micro;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class CustomProdNoConfigViewModel : DetailViewModel<Coding_Rule>, ICoding_RuleDetailViewModel
    {
        /// <summary>
        /// Loads, inserts and updates the coding rule.
        /// </summary>
        public ICommonParamService _commonParamService;
        /// <summary>
        /// Counts products that have a non-empty custom number.
        /// </summary>
        public IProdInfoService _prodInfoService;

        public override string DisplayName
        {
            get
            {
                return "选择物品编号规则";
            }
            set
            {
            }
        }

        public override PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                // The popup comes from the shell view model through dynamic, so that view model
                // must expose a MessagePopUpPanel member at run time.
                return ((dynamic)ClassFactory.GetInstance<IShellViewModel>()).MessagePopUpPanel;
            }
            protected set
            {
                // The value is stored in the base class, but the getter above never reads it.
                base.MessagePopUpPanel = value;
            }
        }

        public CustomProdNoConfigViewModel(ICommonParamService commonParamService,
            IProdInfoService prodInfoService)
        {
            _commonParamService = commonParamService;
            _prodInfoService = prodInfoService;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            CurrentInfo = _commonParamService.GetCodingRule();

            if(CurrentInfo == null)
            {
                // This default lives only in memory unless the branch below stores it.
                CurrentInfo = new Coding_Rule()
                {
                    Module = "Product",
                    CodingRule = "Custom",
                    RulePrefix = "WP",
                    IsFixedFormat = true,
                };
                var checkResult = _prodInfoService.CheckProdCustomNoNotEmptyCount();
                // Storing the rule here means the next opening takes the else branch, with
                // Isenable recomputed there.
                if(checkResult > 0)
                {
                    CurrentInfo.Isenable = false;
                    CurrentInfo.IsFixedFormat = false;
                    CurrentInfo.IsRandomFormat = true;
                    CurrentInfo.CodingRule = "Custom";
                    CurrentInfo.RulePrefix = "";
                    _commonParamService.InitCodingRule(CurrentInfo);
                }
            }
            else
            {
                // Only "Custom" and "System" change the flags; any other CodingRule leaves them as
                // loaded.
                if(CurrentInfo.CodingRule == "Custom")
                {
                    CurrentInfo.IsRandomFormat = true;
                    CurrentInfo.RulePrefix = "";
                }
                if(CurrentInfo.CodingRule == "System")
                {
                    CurrentInfo.IsFixedFormat = true;
                }
                // Isenable is recomputed on every opening from the current count, so it follows
                // later product changes.
                if(_prodInfoService.CheckProdCustomNoNotEmptyCount() > 0)
                {
                    CurrentInfo.Isenable = false;
                }
                else
                {
                    CurrentInfo.Isenable = true;
                }
                CurrentInfo.Module = "Product";
            }
        }

        public override void Save()
        {
            // Choosing the fixed format saves the rule as "System" and keeps its prefix, so a
            // fixed rule with prefix "WP" is saved as System with "WP". Choosing the random format
            // saves "Custom" with an empty prefix.
            if(CurrentInfo.IsRandomFormat)
            {
                CurrentInfo.CodingRule = "Custom";
                CurrentInfo.RulePrefix = "";
            }
            else
            {
                CurrentInfo.CodingRule = "System";
            }

            // The stored rule is queried again here because OnInitialize may have built the
            // current one only in memory.
            var curCodingRule = _commonParamService.GetCodingRule();
            if(curCodingRule == null)
            {
                _commonParamService.InitCodingRule(CurrentInfo);
            }
            else
            {
                _commonParamService.UpdateCodingRule(CurrentInfo);
            }
            base.Save();
            MessagePopUpPanel.Show("已设置成功！");
            // The popup is shown before the window closes.
            TryClose(true);
        }
    }
}
