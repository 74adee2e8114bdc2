using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Infrastructure;
using Quabevo.Data.Service;
using Quabevo.View.Interface;

namespace Quabevo.View.Product.ViewModels
{
    /// <summary>
    /// 商品详细界面
    /// Product detail; the read screen and the compact editor derive from it.
    /// </summary>
    class ProductDetailViewModel : DetailViewModel<ProdInfo>, IProductDetailViewModel
    {
        protected IProdInfoService prodInfoService;
        protected ICommonParamService commonParamService;
        protected ICheckWarehouseBillInfoService checkWarehouseBillInfoService;

        public ProductDetailViewModel()
            : this(ClassFactory.GetInstance<IProdInfoService>(), ClassFactory.GetInstance<ICommonParamService>(), ClassFactory.GetInstance<ICheckWarehouseBillInfoService>())
        {
        }

        public ProductDetailViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService)
        {
            prodInfoService = _prodInfoService;
            commonParamService = _commonParamService;
            checkWarehouseBillInfoService = _checkWarehouseBillInfoService;
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerProductManagerViewModel>(); }
        }

        /// <summary>The category a new product is created in; null when none was chosen.</summary>
        public ProdCategoryInfo CategoryInfo { get; set; }

        public ObservableCollection<AttachmentInfoOfProd> AttachmentInfos { get; set; }

        /// <summary>The product coding rule, loaded before a custom number is generated.</summary>
        public Coding_Rule CodingRule { get; private set; }

        public IList<UnitParam> UnitParams { get; private set; }

        public void InitCategory(ProdCategoryInfo info)
        {
            CategoryInfo = info;
        }

        public void Close()
        {
            TryClose();
        }

        /// <summary>Time-based serial for new product numbers, e.g. 20240131120501123.</summary>
        protected string GenerateSerialNo()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        protected void InitProdCodingRule()
        {
            CodingRule = commonParamService.GetCodingRule();
        }

        protected void GenerateProdCustomNo()
        {
            _currentInfo.ProdCustomNo = prodInfoService.GenerateProdCustomNo();
        }

        protected void InitDropdownListData()
        {
            UnitParams = commonParamService.GetUnitParams();
            NotifyOfPropertyChange(() => UnitParams);
        }

        /// <summary>
        /// A new product: in the category chosen in the tree, numbered by the coding rule.
        /// </summary>
        public override void LoadNewInfo()
        {
            _currentInfo = new ProdInfo { CatCode = CategoryInfo == null ? null : CategoryInfo.CatCode };
            GenerateProdCustomNo();
            InitDropdownListData();
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            InitDropdownListData();
        }

        /// <summary>
        /// Saves the product and hands it to the opener's callback once (the list closes the panel and reloads).
        /// </summary>
        public override void Save()
        {
            prodInfoService.SaveWithCache(_currentInfo);
            base.Save();
            var action = ActionWhenTryClose;
            ActionWhenTryClose = null;
            if (action != null)
                action(CurrentInfo);
        }
    }
}
