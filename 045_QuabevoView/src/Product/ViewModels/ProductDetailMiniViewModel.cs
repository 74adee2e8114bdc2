using System.Collections.ObjectModel;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using System.Linq;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// Compact product entry screen. It also keeps the "continue adding" choice in the app settings
    /// between sessions.
    /// </summary>
    class ProductDetailMiniViewModel : ProductDetailViewModel, IProductDetailMiniViewModel
    {
        private bool _screenContinueNew;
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
        public void SetIsPicAndAttachVisible(bool isVisible)
        {
            IsPicAndAttachVisible = isVisible;
        }
        public ProductDetailMiniViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService)
            : base(_prodInfoService, _commonParamService, _checkWarehouseBillInfoService)
        {
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The checkbox starts from the saved setting each time the view loads, not from the
            // field's default.
            AppSetting setting = AppSetting.LoadData();
            this.ScreenContinueNew = setting.ScreenContinueNew;
        }
        public override void LoadNewInfo()
        {
            // The first unit by OrderNo is the default unit. It is null when no units are defined.
            var unit = this.commonParamService.GetUnitParams(false).OrderBy(tr => tr.OrderNo).FirstOrDefault();
            // A product handed in from outside replaces the current one, and a blank product is
            // created only when there is none.
            if (this._anotherInfo != null)
            {
                this.CurrentInfo = this._anotherInfo as ProdInfo;
            }
            if (this.CurrentInfo == null)
            {
                this.CurrentInfo = ProdInfo.New(unit, false);
            }
            // A fresh WP-prefixed ProdNo is always assigned, even to a handed-in product, so
            // saving creates a new record and leaves the source unchanged.
            this._currentInfo.ProdNo = string.Format("WP{0}", GenerateSerialNo());
            if (string.IsNullOrEmpty(this._currentInfo.Unit))
            {
                this._currentInfo.Unit = unit==null?null:unit.ParamName;
            }
            this.AttachmentInfos = new ObservableCollection<AttachmentInfoOfProd>();
            if (this.CategoryInfo != null)
            {
                this.CategoryInfo.CategoryFullName = this.prodInfoService.GetCategoryFullName(this.CategoryInfo.CatCode);
                this.CurrentInfo.CategoryName = this.CategoryInfo.CategoryFullName;
                this.CurrentInfo.CatCode = this.CategoryInfo.CatCode;
            }
            else
            {
                // Without a selected category, this reads CurrentInfo.CategoryInfo, which must not
                // be null.
                this.CurrentInfo.CategoryName = this.prodInfoService.GetCategoryFullName(this.CurrentInfo.CategoryInfo.CatCode);
            }
            // The coding rule must be loaded before the custom number is generated from it.
            this.InitProdCodingRule();
            this.GenerateProdCustomNo();
            this.InitDropdownListData();
        }
        public override void Save()
        {
            base.Save();
            // The setting is written after base.Save returns, so if the save throws, the choice is
            // not stored.
            AppSetting setting = AppSetting.LoadData();
            setting.ScreenContinueNew = this.ScreenContinueNew;
            setting.SaveData();
        }
    }
}
