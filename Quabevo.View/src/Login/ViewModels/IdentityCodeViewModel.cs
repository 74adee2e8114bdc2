/*
 * Backs a verification-code dialog. ImageLoad stores the Image control it receives, requests a
 * code image, decodes the Base64 result and displays it. ImageReLoad repeats the request for that
 * same control. Typing a code enables Save, and Save or Cancel reply through the callback set with
 * SetConfirmAction. ImageLoad must run first, because it alone stores the control.
 */
using System;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Infrastructure.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using System.Linq.Expressions;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.View.Interface.Home;
using System.IO;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
namespace Quabevo.View.Login.ViewModels
{
    public class IdentityCodeViewModel : ConfigDetailViewModel<Entity>, IIdentityCodeViewModel
    {
        private string _identityCode;
        private Action<string> _confirmAction;
        private byte[] _imgBytes = null;
        private System.Windows.Controls.Image _image;

        public override string ModuleName
        {
            get { return ""; }
        }

        public override string DisplayName
        {
            get { return ""; }
            set
            {
            }
        }
        /// <summary>
        /// CanSave is recomputed on every assignment, so Save is enabled only while the code is
        /// non-empty.
        /// </summary>
        public string IdentityCode
        {
            get { return _identityCode; }
            set
            {
                _identityCode = value;
                NotifyOfPropertyChange(() => IdentityCode);
                CanSave = _identityCode.IsNotNullOrEmpty();
            }
        }

        public void ImageLoad(object obj)
        {
            // Save stays disabled from the moment a new image is requested until the user types a
            // code.
            this.CanSave = false;         
            _image = obj as System.Windows.Controls.Image;
            LoadingHelper.QuabevoRequest(this, QuabevoAccountRegisterRequestInfo.GetIdentityCode, x =>
            {
                x.SaftyInvoke<QuabevoDataResultResponse>(rr =>
                {
                    if (rr.Result == null)
                        return;
                    // Convert.FromBase64String throws FormatException on text that is not valid
                    // Base64; the bytes are kept even when no Image control was given.
                    _imgBytes = Convert.FromBase64String(rr.Result.ToString());
                    if (_image == null)
                        return;
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // The decoded bytes are wrapped in a MemoryStream and read into the bitmap
                    // between BeginInit and EndInit.
                    bitmap.StreamSource = new MemoryStream(_imgBytes);
                    bitmap.EndInit();
                    _image.Source = bitmap;

                });
            });
        }

        /// <summary>
        /// Same request and decoding as ImageLoad, but it leaves CanSave and the stored Image
        /// control unchanged.
        /// </summary>
        public void ImageReLoad()
        {
            LoadingHelper.QuabevoRequest(this, QuabevoAccountRegisterRequestInfo.GetIdentityCode, x =>
            {
                x.SaftyInvoke<QuabevoDataResultResponse>(rr =>
                {
                    if (rr.Result == null)
                        return;
                    _imgBytes = Convert.FromBase64String(rr.Result.ToString());
                    if (_image == null)
                        return;
                    BitmapImage bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.StreamSource = new MemoryStream(_imgBytes);
                    bitmap.EndInit();
                    _image.Source = bitmap;

                });
            });
        }

        public void SetConfirmAction(Action<string> action)
        {
            this._confirmAction = action;
        }

        protected override void SetCurrentInfo(bool isNew, long id)
        {
        }

        protected override void OnBeforeValidate()
        {
        }

        public override void Save()
        {
            if (_confirmAction != null)
            {
                _confirmAction(IdentityCode);
            }
        }

        /// <summary>
        /// Cancel passes null instead of the typed code; with no callback registered, Save and
        /// Cancel do nothing.
        /// </summary>
        public override void Cancel()
        {
            if (_confirmAction != null)
            {
                _confirmAction(null);
            }
        }
    }
}
