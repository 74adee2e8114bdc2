using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Infrastructure;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Product;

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
        protected ISerialNumService serialNumService;

        public ProductDetailViewModel()
            : this(ClassFactory.GetInstance<IProdInfoService>(), ClassFactory.GetInstance<ICommonParamService>(), ClassFactory.GetInstance<ICheckWarehouseBillInfoService>())
        {
        }

        public ProductDetailViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService)
            : this(_prodInfoService, _commonParamService, _checkWarehouseBillInfoService, ClassFactory.GetInstance<ISerialNumService>())
        {
        }

        public ProductDetailViewModel(IProdInfoService _prodInfoService, ICommonParamService _commonParamService, ICheckWarehouseBillInfoService _checkWarehouseBillInfoService, ISerialNumService _serialNumService)
        {
            prodInfoService = _prodInfoService;
            commonParamService = _commonParamService;
            checkWarehouseBillInfoService = _checkWarehouseBillInfoService;
            serialNumService = _serialNumService;
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerProductManagerViewModel>(); }
        }

        /// <summary>The category a new product is created in; null when none was chosen.</summary>
        public ProdCategoryInfo CategoryInfo { get; set; }

        /// <summary>The product's pictures (PhotoInfoOfProd); Save stores them with the product.</summary>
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
        /// A new product (or a copy of the one handed in) with a new number, in the category chosen in the tree.
        /// </summary>
        public override void LoadNewInfo()
        {
            // The first unit by OrderNo is the default unit. It is null when no units are defined.
            var unit = this.commonParamService.GetUnitParams(false).OrderBy(tr => tr.OrderNo).FirstOrDefault();
            // A product handed in from outside replaces the current one (a stored one, as the read
            // screen's Copy hands in, by a copy of it), and a blank product is created only when there is none.
            if (this._anotherInfo != null)
            {
                var handedIn = this._anotherInfo as ProdInfo;
                this.CurrentInfo = handedIn != null && handedIn.Id != 0 ? handedIn.Copy() : handedIn;
            }
            if (this.CurrentInfo == null)
            {
                this.CurrentInfo = ProdInfo.New(unit, false);
            }
            // A fresh ProdNo from the serial-number service is always assigned, even to a handed-in
            // product, so saving creates a new record and leaves the source unchanged.
            this._currentInfo.ProdNo = serialNumService.GetPrimaryNo(SystemModule.Product);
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
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            InitDropdownListData();
        }

        /// <summary>
        /// The stored product's pictures (Modify and ReadOnly).
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            AttachmentInfos = new ObservableCollection<AttachmentInfoOfProd>(prodInfoService.GetPhotoInfoOfProd(_currentInfo.ProdNo) ?? new List<PhotoInfoOfProd>());
            NotifyOfPropertyChange(() => AttachmentInfos);
            base.LoadRelativeEntity(obj, requestCompleted);
        }

        /// <summary>
        /// 添加图片: a picture chosen from a file (at most 10M) joins the product's pictures; Save copies it.
        /// </summary>
        public virtual void AddAttachment()
        {
            var diag = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = false,
                Filter = "Image Files(*.gif;*.jpg;*.jpeg;*.png;*.bmp)|*.gif;*.jpg;*.jpeg;*.png;*.bmp"
            };
            if (diag.ShowDialog() != true)
                return;
            var fileInfo = new FileInfo(diag.FileName);
            if (!fileInfo.Exists)
            {
                MessageDialogView.ShowWarning(SelfView, "文件不存在！", MessageDialogButton.OK);
                return;
            }
            if (fileInfo.Length > 10485760)
            {
                MessageDialogView.ShowWarning(SelfView, "单个附件的大小≤10M。", MessageDialogButton.OK);
                return;
            }
            AttachmentInfos.Add(new PhotoInfoOfProd
            {
                AddedTime = DateTime.Now,
                InfoName = fileInfo.Name,
                InfoPath = fileInfo.FullName,
                InfoType = fileInfo.Extension
            });
        }

        /// <summary>删除图片</summary>
        public virtual void RemoveAttachment(AttachmentInfoOfProd attachment)
        {
            AttachmentInfos.Remove(attachment);
        }

        /// <summary>
        /// Copies the pictures picked from elsewhere into the product's folder under the attachment path and
        /// hands the pictures to the product.
        /// </summary>
        protected void SaveAttachment()
        {
            if (AttachmentInfos == null)
                return;
            var savePath = Path.Combine(UrlHelper.GetAttachmentPath(), _currentInfo.ProdNo ?? string.Empty);
            foreach (var t in AttachmentInfos.Where(x => x.InfoPath.IsNotNullOrEmpty() && File.Exists(x.InfoPath)))
            {
                var target = Path.Combine(savePath, Path.GetFileName(t.InfoPath));
                if (target != t.InfoPath)
                {
                    Directory.CreateDirectory(savePath);
                    File.Copy(t.InfoPath, target, true);
                    t.InfoPath = target;
                }
            }
            _currentInfo.Photos = AttachmentInfos.OfType<PhotoInfoOfProd>().ToList();
        }

        /// <summary>
        /// 产品所在库房: the store rooms that hold the product, with their quantities.
        /// </summary>
        public void OpenProdOfStoreRoom()
        {
            if (_currentInfo == null)
                return;
            var viewModel = ClassFactory.GetInstance<IProdOfStoreRoomListManagerViewModel>();
            viewModel.SetProd(_currentInfo);
            ViewManager.ShowDialog(viewModel);
        }

        /// <summary>
        /// Saves the product with its pictures and hands it to the opener's callback once (the list closes the panel and reloads).
        /// </summary>
        public override void Save()
        {
            SaveAttachment();
            prodInfoService.SaveWithCache(_currentInfo);
            if (AttachmentInfos != null)
                prodInfoService.SavePhotoInfoOfProd(_currentInfo);
            base.Save();
            var action = ActionWhenTryClose;
            ActionWhenTryClose = null;
            if (action != null)
                action(CurrentInfo);
        }
    }
}
