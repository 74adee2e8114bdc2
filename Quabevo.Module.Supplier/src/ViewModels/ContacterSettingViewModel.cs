/*
 * Edits the first contact of the supplier passed in through _anotherInfo. OnInitialize takes that
 * supplier's first contact, or a new ContacterInfo when it has none, and marks the contact new
 * when its IsNull is true. Save acts only on a new contact: it reloads the stored supplier by
 * SupplierNo and adds the contact if that stored copy still has no contacts. It then flags success
 * and closes whether or not anything was written.
 */
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows;


namespace Quabevo.Module.Supplier.ViewModels
{
    class ContacterSettingViewModel : DetailViewModel<SupplierInfo>,IContacterSettingViewModel
    {
        /// <summary>
        /// Set by OnInitialize and read by Save; this decides whether Save writes to the repository
        /// at all.
        /// </summary>
        private bool isNew;
        private ContacterInfo _mainContacter;
        /// <summary>
        /// 联系人信息
        /// </summary>
        public ContacterInfo MainContacter
        {
            get { return _mainContacter; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            CurrentInfo = _anotherInfo as SupplierInfo;
            isNew = false;
            // The fallback means MainContacter is never null after initialization, so the view can
            // bind to it directly.
            _mainContacter = CurrentInfo.ContacterInfos.FirstOrDefault() ?? new ContacterInfo();
            if (MainContacter.IsNull)
            {
                isNew = true;     
            }
           
        }

        public override void Save()
        {
            // The repository is resolved from the container only when none was supplied.
            if (_repository == null) _repository = IocApp.Get<ISupplierRepository>();
            if (isNew)
            {
                // The stored supplier is reloaded by SupplierNo instead of saving CurrentInfo. The
                // count check keeps a second save from adding the contact twice.
                var info = _repository.Query<SupplierInfo>(x => x.SupplierNo == CurrentInfo.SupplierNo).SingleOrDefault();
                if (info.ContacterInfos.Count==0)
                {
                    info.ContacterInfos.Add(this.MainContacter);
                    _repository.Save(info);
                }

            }
            // This is also reached when isNew is false, so an existing contact reports success
            // without a repository call.
            _savedSuccess = true;
            TryClose();
        }
    }
}
