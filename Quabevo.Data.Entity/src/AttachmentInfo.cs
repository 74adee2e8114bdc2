using Quabevo.Core.Common.SOACaller;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Quabevo.Data.Entity
{
    public class AttachmentInfo : NotifyEntity
    {
        #region Private Properties
        private string _infoType;
        private string _infoName;
        private string _infoPath;
        private int _relationid;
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

        public virtual int RELATIONID {
            get { return _relationid; }
            set
            {
                _relationid = value;
                this.NotifyOfPropertyChange(() => RELATIONID);
            }
        }
        #endregion

        /// <summary>
        /// 清空当前实体已填写的字段
        /// </summary>
        public virtual void Clear()
        {
            // Clears type, name and path only; RELATIONID keeps its value.
            InfoType = InfoName = InfoPath = null;
        }


        /// <summary>
        /// 重置当前实体中的可观察集合的Clear方法
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
