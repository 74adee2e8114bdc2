/*
 * Extends the product detail view model with a "continue new" toggle that is kept in AppSetting,
 * plus a flag that shows or hides the picture and attachment area. The toggle is read from
 * settings when the view loads and written back after each base Save, so the stored value reflects
 * the last save.
 */
using System.Collections.ObjectModel;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using System.Linq;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.View.Product.ViewModels
{
    class ProductDetailMiniViewModel : ProductDetailViewModel, IProductDetailMiniViewModel
    {
        private bool _screenContinueNew;
        /// <summary>
        /// Every set raises a change notification, even when the value is unchanged.
        /// </summary>
        public bool ScreenContinueNew
        {
            get { return _screenContinueNew; }
            set
            {
                _screenContinueNew = value;
                NotifyOfPropertyChange(() => ScreenContinueNew);
            }
        }
        private bool _isShowContinueNew;
        public bool IsShowContinueNew
        {
            get
            {
                return _isShowContinueNew;
            }
            set
            {
                _isShowContinueNew = value;
                NotifyOfPropertyChange(() => IsShowContinueNew);
            }
        }
        private bool _isPicAndAttachVisible = true;
        /// <summary>Whether the picture and attachment part is shown; selection lists hide it.</summary>
        public bool IsPicAndAttachVisible
        {
            get { return _isPicAndAttachVisible; }
            set
            {
                _isPicAndAttachVisible = value;
                NotifyOfPropertyChange(() => IsPicAndAttachVisible);
            }
        }
        /// <summary>
        /// Goes through the property so that bindings are notified of the change.
        /// </summary>
        public void SetIsPicAndAttachVisible(bool isVisible)
        {
            IsPicAndAttachVisible = isVisible;
        }
        public ProductDetailMiniViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService)
            : base(_prodInfoService, _commonParamService, _checkWarehouseBillInfoService)
        {
        }
        /// <summary>
        /// The stored setting is applied after base loading and replaces any value set on the
        /// toggle before the view loaded.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            AppSetting setting = AppSetting.LoadData();
            this.ScreenContinueNew = setting.ScreenContinueNew;
        }
        /// <summary>
        /// The toggle is persisted only after base.Save returns, so it is not saved if that call
        /// throws. Settings are reloaded first so the other stored values are written back
        /// unchanged.
        /// </summary>
        public override void Save()
        {
            base.Save();
            AppSetting setting = AppSetting.LoadData();
            setting.ScreenContinueNew = this.ScreenContinueNew;
            setting.SaveData();
        }
    }
}
