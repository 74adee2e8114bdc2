using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Domain.Infrastructure
{
    public class AttachmentInfo : NotifyEntity
    {
        #region Private Properties
        private string _infoType;
        private string _infoName;
        private string _infoPath;
        #endregion

        #region Public Properties
        public virtual string InfoType
        {
            get { return _infoType; }
            set
            {
                _infoType = value;
                this.NotifyOfPropertyChange(() => InfoType);
            }
        }
        public virtual string InfoName
        {
            get { return _infoName; }
            set
            {
                _infoName = value;
                this.NotifyOfPropertyChange(() => InfoName);
            }
        }

        public virtual string InfoPath
        {
            get
            {
                // A stored path containing the QuabevoData folder is re-rooted onto the current
                // document path, so records saved on another machine still resolve locally.
                if (_infoPath!=null&&_infoPath.Contains("QuabevoData"))
                {
                    // Example: "D:\Old\QuabevoData\a.pdf" becomes UrlHelper.DocumentPath +
                    // "QuabevoData\a.pdf". The rewritten path is also kept in the field, and no
                    // notification is raised.
                    _infoPath = UrlHelper.DocumentPath + _infoPath.Substring(_infoPath.LastIndexOf("QuabevoData"));
                }
                return _infoPath;
                
            }
            set
            {
                _infoPath = value;
                this.NotifyOfPropertyChange(() => InfoPath); 
            }
        }

        #endregion
    }
}
