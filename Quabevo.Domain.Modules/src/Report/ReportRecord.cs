/*
 * Holds one report's metadata as a change-notifying entity: every property setter stores its value
 * and then calls NotifyOfPropertyChange for that property, so observers hear of each assignment.
 * CopyFrom refreshes the record from a QuabevoReportInfoResult. The fields that describe the file
 * are taken from the server result on every call, while title, deleted state and sort order are
 * kept once the report is marked downloaded.
 */
using System;
using System.Linq;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.QuabevoInfo;

namespace Quabevo.Domain.Modules.Report
{
    public class ReportRecord : NotifyEntity
    {
        private string _repoettype;

        /// <summary>
        /// Every setter in this class follows the same pattern of assigning the backing field and
        /// then notifying, with no equality check, so assigning the current value still raises a
        /// notification.
        /// </summary>
        public virtual string ReportType
        {
            get { return _repoettype; }
            set
            {
                _repoettype = value;
                NotifyOfPropertyChange(() => ReportType);
            }
        }
        
        private string _cntitle;

        public virtual string Cntitle
        {
            get { return _cntitle; }
            set
            {
                _cntitle = value;
                NotifyOfPropertyChange(() => Cntitle);
            }
        }

        private string _entitle;

        public virtual string Entitle
        {
            get { return _entitle; }
            set
            {
                _entitle = value;
                NotifyOfPropertyChange(() => Entitle);
            }
        }

        private string _summary;

        public virtual string Summary
        {
            get { return _summary; }
            set
            {
                _summary = value;
                NotifyOfPropertyChange(() => Summary);
            }
        }

        private string _picturesource;

        public virtual string PictureSource
        {
            get { return _picturesource; }
            set
            {
                _picturesource = value;
                NotifyOfPropertyChange(() => PictureSource);
            }
        }

        private string _version;

        public virtual string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                NotifyOfPropertyChange(() => Version);
            }
        }
        

        private int _sortnum;

        public virtual int SortNum
        {
            get { return _sortnum; }
            set
            {
                _sortnum = value;
                NotifyOfPropertyChange(() => SortNum);
            }
        }

        private int _size;

        public virtual int Size
        {
            get { return _size; }
            set
            {
                _size = value;
                NotifyOfPropertyChange(() => Size);
            }
        }

        private string _downloadadderss;

        public virtual string DownLoadAddress
        {
            get { return _downloadadderss; }
            set
            {
                _downloadadderss = value;
                NotifyOfPropertyChange(() => DownLoadAddress);
            }
        }

        private bool _isdowmloaded;

        public virtual bool IsDownloaded
        {
            get { return _isdowmloaded; }
            set
            {
                _isdowmloaded = value;
                NotifyOfPropertyChange(() => IsDownloaded);
            }
        }

        private bool _iscommon;

        public virtual bool IsCommon
        {
            get { return _iscommon; }
            set
            {
                _iscommon = value;
                NotifyOfPropertyChange(() => IsCommon);
            }
        }

        private bool _isRecommended;

        public virtual bool IsRecommended
        {
            get { return _isRecommended; }
            set
            {
                _isRecommended = value;
                NotifyOfPropertyChange(() => IsRecommended);
            }
        }

        private DateTime _publishtime;

        public virtual DateTime PublishTime
        {
            get { return _publishtime; }
            set
            {
                _publishtime = value;
                NotifyOfPropertyChange(() => PublishTime);
            }
        }

        private DateTime _serverupdatetime;

        public virtual DateTime ServerUpdatedTime
        {
            get { return _serverupdatetime; }
            set
            {
                _serverupdatetime = value;
                NotifyOfPropertyChange(() => ServerUpdatedTime);
            }
        }

        private int _isstarted;

        public virtual int IsStarted
        {
            get { return _isstarted; }
            set
            {
                _isstarted = value;
                NotifyOfPropertyChange(() => IsStarted);
            }
        }

        private string _crccode;

        public virtual string CRCCode
        {
            get { return _crccode; }
            set
            {
                _crccode = value;
                NotifyOfPropertyChange(() => CRCCode);
            }
        }

        /// <summary>
        /// Merges server data into this record in place; from and from.FileName must not be null,
        /// or the member access and the LastIndexOf call throw.
        /// </summary>
        public virtual void CopyFrom(QuabevoReportInfoResult from)
        {
            // Once IsDownloaded is true, the local title, deleted flag and sort order stay as they
            // are, so a refresh cannot rename, hide or reorder a downloaded report.
            if (!IsDownloaded)
            {
                Cntitle = from.Cntitle;
                // Only a ReportStatus of exactly 1 keeps the record live; any other value, such as
                // 0 or 2, sets IsDeleted to true.
                IsDeleted = !(from.ReportStatus == 1);
                // A null SortNum leaves the current order untouched rather than resetting it to
                // zero.
                if(from.SortNum.HasValue)
                    SortNum = from.SortNum.Value;
            }
            // Entitle is FileName without its last extension: "Q3.sales.pdf" gives "Q3.sales", and
            // a name with no dot, such as "summary", is used whole.
            var dotIndex = from.FileName.LastIndexOf(".");
            Entitle = dotIndex >= 0 ? from.FileName.Remove(dotIndex) : from.FileName;
            ReportType = from.ReportType;
            Summary = from.Summary;
            PictureSource = from.PictureSource;
            // Size likewise keeps its previous value when the server sends none.
            if (from.Size.HasValue)
                Size = from.Size.Value;
            DownLoadAddress = from.DownLoadAddress;
            CRCCode = from.CRCCode;
            // The timestamps are overwritten whatever IsDownloaded is, so after this call they
            // reflect the latest server result.
            ServerUpdatedTime = from.ServerUpdatedTime;
            PublishTime = from.PublishTime;
        }

        /// <summary>
        /// The record holds no collections, so there is nothing to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
