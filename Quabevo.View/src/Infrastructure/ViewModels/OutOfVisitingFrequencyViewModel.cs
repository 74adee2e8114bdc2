/*
 * Shows a verification code image and collects the code the user types. The caller first calls
 * SetConfirmAction with the request url and a callback. ImageLoad, called with the view's Image
 * control, fetches the image for that url as base64, decodes it and shows it; ImageReLoad repeats
 * the fetch into the same control. Save closes with true and passes the typed code to the
 * callback, while Cancel closes with false and passes null.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Infrastructure.ViewModels;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.Shell.Interface.ViewModels;
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Quabevo.View.Infrastructure.ViewModels
{
    /// <summary>
    /// 访问频率超限验证码弹窗VM
    /// </summary>
    public class OutOfVisitingFrequencyViewModel : ConfigDetailViewModel<Entity>, IOutOfVisitingFrequencyViewModel
    { 
        #region override

        public override string ModuleName
        {
            get { return ""; }
        }

        public override string DisplayName
        {
            get { return ""; }
            set { }
        }
         
        #endregion 

        #region fields

        private string _identityCode;
        private Action<string> _confirmAction;
        private byte[] _imgBytes;
        /// <summary>
        /// Captured by ImageLoad and reused by ImageReLoad to draw a new image.
        /// </summary>
        private Image _image;
        /// <summary>
        /// Set only by SetConfirmAction and sent by both image requests.
        /// </summary>
        private string _url;

        #endregion 

        #region property
         
        public string IdentityCode
        {
            get { return _identityCode; }
            set
            {
                _identityCode = value;
                NotifyOfPropertyChange(() => IdentityCode);
                // Save is enabled only for non-empty text, so clearing the box disables it again.
                CanSave = IdentityCode.IsNotNullOrEmpty();
            }
        }

        #endregion 

        #region core


        //加载图片时调用
        public void ImageLoad(object obj)
        {
            // Save stays disabled while a new image loads, until a code is typed.
            CanSave = false;
            // An argument that is not an Image leaves this null: the bytes are still decoded, but
            // nothing is shown.
            _image = obj as Image;
            //加载图片
            this.QuabevoRequest(() => QuabevoOutOfVisitingFrequencyRequestInfo.GetIdentityCode(_url),
            x =>
            {
                x.SaftyInvoke<QuabevoDataResultResponse>(rr =>
                {
                    var result = rr.Result;
                    if (result == null)
                    {
                        return;
                    }

                    // The string form of Result is read as base64 image bytes; _imgBytes is
                    // updated even when there is no control to draw on.
                    _imgBytes = Convert.FromBase64String(result.ToString());
                    if (_image == null)
                    {
                        return;
                    }
                    // BeginInit, StreamSource and EndInit decode the bytes from a MemoryStream
                    // into a bitmap for the control.
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.StreamSource = new MemoryStream(_imgBytes);
                    bmp.EndInit();
                    _image.Source = bmp;
                });
            },ScreenViewModelExtension.RequestErrorType.Default);
        }

        //重新加载
        public void ImageReLoad()
        {
            //加载图片
            this.QuabevoRequest(() => QuabevoOutOfVisitingFrequencyRequestInfo.GetIdentityCode(_url),
            x =>
            {
                // Same fetch and decode as ImageLoad, but CanSave is left as it was. Before
                // ImageLoad has run, _image is null and nothing is drawn.
                x.SaftyInvoke<QuabevoDataResultResponse>(rr =>
                {
                    var result = rr.Result;
                    if (result == null)
                    {
                        return;
                    }

                    _imgBytes = Convert.FromBase64String(result.ToString());
                    if (_image == null)
                    {
                        return;
                    }
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.StreamSource = new MemoryStream(_imgBytes);
                    bmp.EndInit();
                    _image.Source = bmp;
                });
            }, ScreenViewModelExtension.RequestErrorType.Default);
        }

        /// <summary>
        /// Both image requests send _url, which stays null until this is called.
        /// </summary>
        public void SetConfirmAction(string url, Action<string> action)
        {
            _url = url;
            _confirmAction = action;
        }

        protected override void SetCurrentInfo(bool isNew, long id)
        {
        }

        protected override void OnBeforeValidate()
        {

        }

        public override void Save()
        {
            // The dialog is closed with true before the callback runs, so the caller gets the code
            // after closing has begun.
            TryClose(true);
            if (_confirmAction != null)
            {
                _confirmAction(IdentityCode);
            }
        }
        public override void Cancel()
        {
            TryClose(false);
            if (_confirmAction != null)
            {
                // The callback gets null here instead of a code, marking the dialog as cancelled.
                _confirmAction(null);
            }
        }
        #endregion 
    }
}
