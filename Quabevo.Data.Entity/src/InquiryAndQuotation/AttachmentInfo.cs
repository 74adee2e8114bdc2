/*
 * Holds one attachment of an inquiry bill for binding: its type, name, relative path and owning
 * bill id, plus the file-service URL, the service id and a download progress value. Each property
 * raises a change notification when set. Copy builds an instance from a service attachment record,
 * and Clear blanks the descriptive fields.
 */
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;

namespace Quabevo.Data.Entity.InquiryAndQuotation
{
    /// <summary>
    /// 附件信息
    /// </summary>
    public class AttachmentInfo : NotifyEntity
    {
        /// <summary>
        /// 附件类型
        /// </summary>
        private string _infoType;

        public virtual string InfoType
        {
            get { return _infoType; }
            set
            {
                _infoType = value;
                NotifyOfPropertyChange(() => InfoType);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _infoName;

        public virtual string InfoName
        {
            get { return _infoName; }
            set
            {
                _infoName = value;
                NotifyOfPropertyChange(() => InfoName);
            }
        }

        /// <summary>
        /// 相对路径
        /// </summary>
        private string _infoPath;

        public virtual string InfoPath
        {
            get { return _infoPath; }
            set
            {
                _infoPath = value;
                NotifyOfPropertyChange(() => InfoPath);
            }
        }

        /// <summary>
        /// 相关单据id
        /// </summary>
        private int _relationid;

        /// <summary>
        /// Id of the bill the attachment belongs to; Copy leaves it at 0.
        /// </summary>
        public virtual int RELATIONID
        {
            get { return _relationid; }
            set
            {
                _relationid = value;
                NotifyOfPropertyChange(() => RELATIONID);
            }
        }

        #region Url

        private string _url;

        /// <summary>
        /// 文件服务地址
        /// </summary>
        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                NotifyOfPropertyChange(() => Url);
            }
        }

        #endregion

        #region Id

        private string _idEnc;

        /// <summary>
        /// 文件服务ID
        /// </summary>
        public string IdEnc
        {
            get { return _idEnc; }
            set
            {
                _idEnc = value;
                NotifyOfPropertyChange(() => IdEnc);
            }
        }

        #endregion

        #region DownloadProgress

        private int _downloadProgress;

        /// <summary>
        /// The value is stored as given, with no range enforced.
        /// </summary>
        public int DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                _downloadProgress = value;
                NotifyOfPropertyChange(() => DownloadProgress);
            }
        }

        #endregion


        public virtual void Clear()
        {
            // The chained assignment runs the setters from InfoPath back to InfoType, each raising
            // its own notification. RELATIONID, Url, IdEnc and DownloadProgress keep their values.
            InfoType = InfoName = InfoPath = null;
        }

        /// <summary>
        /// No collections live here, so the override has nothing to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
            
        }

        public static AttachmentInfo Copy(QuabevoAttachmentInfo info)
        {
            // Only name, URL, service id and type come from the record. InfoPath, RELATIONID and
            // DownloadProgress stay at their defaults.
            return new AttachmentInfo
            {
                InfoName = info.Name,
                Url = info.Url,
                IdEnc = info.idEnc,
                InfoType = info.Type
            };
        }
    }
}
