/*
 * Backs a supplier contact settings dialog. On initialization it takes the supplier passed in as
 * AnotherInfo, exposes its first contact as MainContacter, and marks the dialog as new when there
 * is no usable contact. Save only records success and closes the dialog.
 */
namespace Quabevo.View.Supplier.ViewModels
{
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Data.Entity;
    using Quabevo.View.Interface.Supplier;
    using System.Linq;
    using Quabevo.Core.ViewModelComponent;

    /// <summary>
    /// 供应商联系人设置弹出面
    /// </summary>
    internal class ContacterSettingViewModel : DetailViewModel<SupplierInfo>, IContacterSettingViewModel
    {
        /// <summary>
        /// Set to true when the supplier has no contact or its first contact reports IsNull.
        /// </summary>
        private bool isNew;

        private ContacterInfo _mainContacter;
        public ContacterInfo MainContacter
        {
            get { return this._mainContacter; }
            set 
            { 
                this._mainContacter = value;
                NotifyOfPropertyChange(() => this.MainContacter);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Expects AnotherInfo to hold a SupplierInfo whose ContacterInfos can be read on the
            // next lines.
            this.CurrentInfo = AnotherInfo as SupplierInfo;
            this.isNew = false;
            // Only the first contact is exposed for editing; an empty list gives null.
            MainContacter = this.CurrentInfo.ContacterInfos.FirstOrDefault();

            if (MainContacter == null || MainContacter.IsNull)
            {
                isNew = true;
            }
        }


        public override void Save() 
        {
            // Nothing is sent here; Save only sets the success flag before closing.
            _savedSuccess = true;
            this.TryClose();
        }

        public void LinkTelNo()
        {
            // Raises a change notification named for TelNo, so bindings re-read the phone number.
            NotifyOfPropertyChange(() => this.MainContacter.TelNo);
        }
    }
}
