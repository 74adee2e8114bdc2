/*
 * Switches product cost updates between manual and automatic modes. On initialize it reads the
 * stored mode; a converted result of "manual" means manual and any other value means automatic.
 * Save sends "manual" or "auto" and closes only after the request completes. Cancel closes without
 * sending anything.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Shell.ViewModels.GenericViews.MenuFunction
{
    public class ProdPriceUpdateConfigViewModel : ScreenViewModel, IProdPriceUpdateConfigViewModel
    {
        private bool _isManualUpdate;

        public bool IsManualUpdate
        {
            get
            {
                return _isManualUpdate;
            }
            set
            {
                this._isManualUpdate = value;
                NotifyOfPropertyChange(() => IsManualUpdate);
            }
        }

        public override string DisplayName
        {
            get
            {
                return LanguageReader.GetValue("ProdPriceUpdate");
            }
            // Assignments are discarded, so the title always comes from the ProdPriceUpdate
            // language key.
            set
            {
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            //获取产品成本更新设置
            this.QuabevoRequestIgnoreException(QuabevoRequestInfo.QuabevoProductPriceUpdateRequestInfo.GetProductPriceUpdate, x =>
                x.SaftyInvoke<QuabevoDataResultResponse>(ar =>
                        {
                            // Any converted result other than exactly "manual", including "auto",
                            // leaves IsManualUpdate false.
                            IsManualUpdate = ar.Result.SafelyConvertTo<string>() == "manual";
                        })
            );
        }

        public void Save()
        {
            this.QuabevoRequestIgnoreException(() =>
                    QuabevoRequestInfo.QuabevoProductPriceUpdateRequestInfo.SaveEdit(IsManualUpdate == true ? "manual" : "auto"),
                   x =>
                   {
                       // The dialog closes only from the request callback, so it stays open until
                       // the save completes.
                       this.TryClose();
                   });
        }

        /// <summary>
        /// Closes without saving. The value loaded on initialize stays stored unchanged.
        /// </summary>
        public void Cancel()
        {
            this.TryClose();
        }
    }
}
