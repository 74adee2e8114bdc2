/*
 * Holds one report entry as a bindable model in which each setter stores its value and then raises
 * a change notification, so bound views refresh. Values arrive in three ways: the constructors
 * write backing fields directly and raise no notifications, JSON keys bind through the
 * JsonProperty names, and CopyFrom or UpdateBaseInfo merge a QuabevoReportInfoResult into an
 * existing record through the setters. CustomReportRecordMapper ties a chosen subset of the
 * properties to columns of the REPORT_RECORD table for DapperExtensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Report
{
    /// <summary>
    /// Every notifying setter calls NotifyOfPropertyChange from NotifyEntity; Id, IsDeleted,
    /// AddedTime and UpdatedTime, which the mapper uses, are not declared here and so come from the
    /// base chain.
    /// </summary>
    public class ReportRecord : NotifyEntity
    {
        /// <summary>
        /// Plain auto-property with no notification; only the shorter constructor sets it here, and
        /// the mapper gives it no column.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Backing fields like this one are assigned directly by the constructors, which bypasses
        /// the notification that the setter would raise.
        /// </summary>
        private string _cntitle;
        [JsonProperty(PropertyName = "cntitle")]
        public virtual string Cntitle
        {
            get
            {
                return _cntitle;
            }
            set
            {
                _cntitle = value;
                NotifyOfPropertyChange(() => Cntitle);
            }
        }

        private string _entitle;
        [JsonProperty(PropertyName = "entitle")]
        public virtual string Entitle
        {
            get { return _entitle; }
            set
            {
                _entitle = value;
                NotifyOfPropertyChange(() => Entitle);
            }
        }

        /// <summary>
        /// Has no JsonProperty and no column; the constructors derive it from Entitle and the
        /// language environment. Setting Entitle afterwards, including through CopyFrom, leaves
        /// this value as it was.
        /// </summary>
        private string _entitleLanguageName;
        public virtual string EntitleLanguageName
        {
            get { return _entitleLanguageName; }
            set
            {
                _entitleLanguageName = value;
                NotifyOfPropertyChange(() => EntitleLanguageName);
            }
        }

        private string _reportType;
        [JsonProperty(PropertyName = "reportType")]
        public virtual string ReportType
        {
            get { return _reportType; }
            set
            {
                _reportType = value;
                NotifyOfPropertyChange(() => ReportType);
            }
        }

        private string _reportTypeName;
        [JsonProperty(PropertyName = "reportTypeName")]
        public virtual string ReportTypeName
        {
            get { return _reportTypeName; }
            set
            {
                _reportTypeName = value;
                NotifyOfPropertyChange(() => ReportTypeName);
            }
        }


        /// <summary>
        /// CopyFrom and UpdateBaseInfo overwrite it only when the source SortNum is not null, so a
        /// missing server value keeps the stored order.
        /// </summary>
        private int _sortnum;
        [JsonProperty(PropertyName = "sortnum")]
        public virtual int SortNum
        {
            get { return _sortnum; }
            set
            {
                _sortnum = value;
                NotifyOfPropertyChange(() => SortNum);
            }
        }

        private string _displayIconType;
        [JsonProperty(PropertyName = "displayIconType")]
        public virtual string DisplayIconType
        {
            get { return _displayIconType; }
            set
            {
                _displayIconType = value;
                NotifyOfPropertyChange(() => DisplayIconType);
            }
        }

        private bool _isdowmloaded;
        public virtual bool IsDownloaded
        {
            get { return true; }
            set
            {
                _isdowmloaded = value;
                NotifyOfPropertyChange(() => IsDownloaded);
            }
        }

        /// <summary>
        /// Kept as an int, not a bool, matching the "isRecommended" JSON key and the IsRecommended
        /// column.
        /// </summary>
        private int _isRecommended;
        [JsonProperty(PropertyName = "isRecommended")]
        public virtual int IsRecommended
        {
            get { return _isRecommended; }
            set
            {
                _isRecommended = value;
                NotifyOfPropertyChange(() => IsRecommended);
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

        /// <summary>
        /// Filled from the source's ReportStatus by the merge methods and stored in the IsStarted
        /// column.
        /// </summary>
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

        #region Constructors
        /// <summary>
        /// Leaves every field at its default so JSON and Dapper can create an instance and then
        /// fill it through the setters.
        /// </summary>
        public ReportRecord() { }

        /// <summary>
        /// Fills backing fields directly, so no change notifications fire during construction;
        /// repoettype becomes ReportType and ModuleName stays null.
        /// </summary>
        public ReportRecord(string repoettype,
            string reportTypeName,
            string entitle,
            string cntitle,
            string summary,
            int sortnum,
            string disPlayIconType,
            string collectionNameTypes,
            string collectionNames,
            int isRecommended)
        {
            _reportType = repoettype;
            _displayIconType = disPlayIconType;
            _entitle = entitle;
            // In the Japanese environment the language name gets a "_jpn" suffix, so entitle
            // "Sales" gives "Sales_jpn"; every other environment uses Entitle unchanged. A null
            // entitle gives "_jpn" in the Japanese case and null otherwise.
            if (LanguageReader.Enviroment == LanguageEnvironment.JaJP)
            {
                _entitleLanguageName = _entitle + "_jpn";
            }
            else
            {
                _entitleLanguageName = _entitle;
            }
            _cntitle = cntitle;
            _summary = summary;
            _sortnum = sortnum;
            _collectionNames = collectionNames;
            _collectionNameTypes = collectionNameTypes;
            _isRecommended = isRecommended;
            _reportTypeName = reportTypeName;
        }

        /// <summary>
        /// Leaves Summary, CollectionNames and CollectionNameTypes null and IsRecommended 0, and
        /// additionally sets ModuleName, which defaults to null.
        /// </summary>
        public ReportRecord(string repoettype,
            string reportTypeName,
            string entitle,
            string cntitle,
            int sortnum,
            string disPlayIconType, string moduleName = null)
        {
            _reportType = repoettype;
            _displayIconType = disPlayIconType;
            _entitle = entitle;
            // Applies the same suffix rule as the full constructor.
            if (LanguageReader.Enviroment == LanguageEnvironment.JaJP)
            {
                _entitleLanguageName = _entitle + "_jpn";
            }
            else
            {
                _entitleLanguageName = _entitle;
            }
            _cntitle = cntitle;
            _sortnum = sortnum;
            _reportTypeName = reportTypeName;
            ModuleName = moduleName;
        }
        #endregion Constructors

        private string _clientVersion;
        public virtual string ClientVersion
        {
            get { return _clientVersion; }
            set
            {
                _clientVersion = value;
                NotifyOfPropertyChange(() => ClientVersion);
            }
        }
        /// <summary>
        /// CopyFrom and UpdateBaseInfo fill it by parsing the source's Score text; a parse that
        /// fails leaves the previous value.
        /// </summary>
        private double _score;
        public virtual double Score
        {
            get { return _score; }
            set
            {
                _score = value;
                NotifyOfPropertyChange(() => Score);
            }
        }

        private int _usingCount;
        public virtual int UsingCount
        {
            get { return _usingCount; }
            set
            {
                _usingCount = value;
                NotifyOfPropertyChange(() => UsingCount);
            }
        }

        private string _updateContent;
        public virtual string UpdateContent
        {
            get { return _updateContent; }
            set
            {
                _updateContent = value;
                NotifyOfPropertyChange(() => UpdateContent);
            }
        }

        /// <summary>
        /// Comma-separated text; the setter also raises a notification for CollectionNameList,
        /// because that list is computed from this string and has no setter of its own.
        /// </summary>
        private string _collectionNames;
        [JsonProperty(PropertyName = "collectionNames")]
        public virtual string CollectionNames
        {
            get
            {
                return _collectionNames;
            }
            set
            {
                _collectionNames = value;
                NotifyOfPropertyChange(() => CollectionNames);
                NotifyOfPropertyChange(() => CollectionNameList);
            }
        }

        /// <summary>
        /// Same pattern as CollectionNames, with the setter also notifying CollectionNameTypeList.
        /// </summary>
        private string _collectionNameTypes;
        [JsonProperty(PropertyName = "collectionNameTypes")]
        public virtual string CollectionNameTypes
        {
            get { return _collectionNameTypes; }
            set
            {
                _collectionNameTypes = value;
                NotifyOfPropertyChange(() => CollectionNameTypes);
                NotifyOfPropertyChange(() => CollectionNameTypeList);
            }
        }
        /// <summary>
        /// Rebuilt on every read by splitting on commas: "A,B" gives ["A","B"], and "A,,B" keeps an
        /// empty middle entry. Null or empty text yields null rather than an empty list, so callers
        /// must check for null. Edits made to the returned list do not change CollectionNames.
        /// </summary>
        public virtual IList<string> CollectionNameList
        {
            get
            {
                if (_collectionNames.IsNullOrEmpty())
                {
                    return null;
                }
                return _collectionNames.Split(',').ToList();
            }
        }
        /// <summary>
        /// Follows the same rules as CollectionNameList but over CollectionNameTypes; the two are
        /// split independently, and nothing here checks that their lengths match.
        /// </summary>
        public virtual IList<string> CollectionNameTypeList
        {
            get
            {
                if (_collectionNameTypes.IsNullOrEmpty())
                {
                    return null;
                }
                return _collectionNameTypes.Split(',').ToList();
            }
        }
        /// <summary>
        /// Auto-property with no notification and no column mapping.
        /// </summary>
        public virtual bool CanNotUpdate { get; set; }

        private string _summary;
        [JsonProperty(PropertyName = "summary")]
        public virtual string Summary
        {
            get
            {
                return _summary;
            }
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
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                NotifyOfPropertyChange(() => Version);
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

        private int _commonCount;
        public virtual int CommonCount
        {
            get { return _commonCount; }
            set
            {
                _commonCount = value;
                NotifyOfPropertyChange(() => CommonCount);
            }
        }

        private bool _isHot;
        public virtual bool IsHot
        {
            get { return _isHot; }
            set
            {
                _isHot = value;
                NotifyOfPropertyChange(() => IsHot);
            }
        }

        private DateTime _publishtime;
        public virtual DateTime PublishTime
        {
            get
            {
                return _publishtime;
            }
            set
            {
                _publishtime = value;
                NotifyOfPropertyChange(() => PublishTime);
            }
        }

        private DateTime _serverupdatetime;
        /// <summary>
        /// The getter clamps to the floor built below: an unset field holds DateTime.MinValue,
        /// which is year 1, and reads back as the floor, while any later time reads unchanged. Only
        /// the returned value is clamped; the field keeps what was stored.
        /// </summary>
        public virtual DateTime ServerUpdatedTime
        {
            get
            {
                DateTime dateMin = new DateTime(2000, 1, 1);
                return _serverupdatetime < dateMin ? dateMin : _serverupdatetime;
            }
            set
            {
                _serverupdatetime = value;
                NotifyOfPropertyChange(() => ServerUpdatedTime);
            }
        }

        private string _crccode;
        public virtual string CRCCode
        {
            get
            {
                return _crccode;
            }
            set
            {
                _crccode = value;
                NotifyOfPropertyChange(() => CRCCode);
            }
        }

        /// <summary>
        /// Merges a server result into this record through the setters, so each assigned property
        /// raises its notification. Most fields are overwritten even when the source value is null.
        /// Size, CollectionNames and CollectionNameTypes are skipped when null, and Score is
        /// skipped when its text does not parse, so those keep their old values. Unlike
        /// UpdateBaseInfo, it also copies Entitle, Version, PublishTime and ClientVersion;
        /// EntitleLanguageName is not recomputed.
        /// </summary>
        public virtual void CopyFrom(QuabevoReportInfoResult from)
        {
            if (!this.IsDownloaded)
            {
                this.Cntitle = from.Cntitle;
                this.IsStarted = from.ReportStatus;

                if (from.SortNum != null)
                {
                    this.SortNum = (int)from.SortNum;
                }
            }
            this.IsRecommended = from.IsRecommended;
            this.Entitle = from.EnTitle;
            this.ReportType = from.ReportType;
            this.Summary = from.Summary;
            this.PictureSource = from.PictureSource;
            // A null Size keeps the current size instead of resetting it to zero.
            if (from.Size != null)
            {
                this.Size = (int)from.Size;
            }
            double score;
            this.DownLoadAddress = from.DownLoadAddress;
            this.CRCCode = from.CRCCode;
            this.ServerUpdatedTime = from.ServerUpdatedTime;
            this.PublishTime = from.PublishTime;
            this.Version = from.ReportVersion;
            this.ReportTypeName = from.ReportTypeName;
            this.DisplayIconType = from.DisplayIconType;
            this.ClientVersion = from.ClientVersion;
            // A null value leaves the text and its list untouched, but an empty string is copied
            // and makes CollectionNameList return null.
            if (from.CollectionNames != null)
            {
                this.CollectionNames = from.CollectionNames;
            }
            if (from.CollectionNameTypes != null)
            {
                this.CollectionNameTypes = from.CollectionNameTypes;
            }
            // double.TryParse follows the current culture; null or text such as "n/a" returns
            // false, and Score keeps its previous value.
            if (double.TryParse(from.Score, out score))
            {
                this.Score = score;
            }
            this.UpdateContent = from.UpdateContent;

        }

        /// <summary>
        /// MemberwiseClone copies every field value without running a constructor or setter, so no
        /// notifications fire. Reassigning a string on the copy does not affect the original, but
        /// any reference held in a field, including fields of the base class, points to the same
        /// object in both copies.
        /// </summary>
        public virtual ReportRecord ShallowCopy()
        {
            ReportRecord copy = this.MemberwiseClone() as ReportRecord;
            return copy;
        }

        /// <summary>
        /// Refreshes a record from a server result but leaves Entitle, Version, PublishTime and
        /// ClientVersion at their stored values. Unlike CopyFrom, it always takes IsStarted and
        /// Cntitle from the source. It applies the same null rules to SortNum, Size and the two
        /// collection strings, and the same parse rule to Score.
        /// </summary>
        public virtual void UpdateBaseInfo(QuabevoReportInfoResult from)
        {
            this.IsStarted = from.ReportStatus;
            if (from.SortNum != null)
            {
                this.SortNum = (int)from.SortNum;
            }
            this.Cntitle = from.Cntitle;
            this.ReportType = from.ReportType;
            this.IsRecommended = from.IsRecommended;
            this.Summary = from.Summary;
            this.PictureSource = from.PictureSource;
            if (from.Size != null)
            {
                this.Size = (int)from.Size;
            }
            if (from.CollectionNames != null)
            {
                this.CollectionNames = from.CollectionNames;
            }
            if (from.CollectionNameTypes != null)
            {
                this.CollectionNameTypes = from.CollectionNameTypes;
            }

            this.ReportTypeName = from.ReportTypeName;
            this.DisplayIconType = from.DisplayIconType;
            double score;
            if (double.TryParse(from.Score, out score))
            {
                this.Score = score;
            }
            this.UpdateContent = from.UpdateContent;
            this.DownLoadAddress = from.DownLoadAddress;
            this.CRCCode = from.CRCCode;
            this.ServerUpdatedTime = from.ServerUpdatedTime;
        }

        public override void ResetObservableCollection()
        {

        }
    }

    /// <summary>
    /// Only the properties listed here get columns; ModuleName, EntitleLanguageName, Score,
    /// UsingCount, UpdateContent, CanNotUpdate, IsHot and the two computed lists are not stored, so
    /// they come back at their defaults after a round trip through the table.
    /// </summary>
    public class CustomReportRecordMapper : ClassMapper<ReportRecord>
    {
        public CustomReportRecordMapper()
        {
            Table("REPORT_RECORD");
            // Identity key, so the database assigns Id when a row is inserted.
            Map(f => f.Id).Column("ID").Key(KeyType.Identity);
            Map(f => f.ReportType).Column("ReportType");
            Map(f => f.Cntitle).Column("Cntitle");
            Map(f => f.Entitle).Column("Entitle");
            Map(f => f.Summary).Column("Summary");
            Map(f => f.PictureSource).Column("PictureSource");
            Map(f => f.Version).Column("Version");
            Map(f => f.SortNum).Column("SortNum");
            Map(f => f.Size).Column("Size");
            Map(f => f.DownLoadAddress).Column("DownLoadAddress");
            Map(f => f.IsDownloaded).Column("IsDownloaded");
            Map(f => f.IsCommon).Column("IsCommon");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.PublishTime).Column("PublishTime");
            // The value is read through the clamping getter, so a record with an unset time is
            // stored with the floor value rather than DateTime.MinValue.
            Map(f => f.ServerUpdatedTime).Column("ServerUpdatedTime");
            Map(f => f.CRCCode).Column("CRCCode");
            Map(f => f.CommonCount).Column("CommonCount");
            Map(f => f.ClientVersion).Column("ClientVersion");
            Map(f => f.DisplayIconType).Column("DisplayIconType");
            Map(f => f.IsStarted).Column("IsStarted");
            Map(f => f.CollectionNames).Column("CollectionNames");
            Map(f => f.ReportTypeName).Column("ReportTypeName");
            Map(f => f.CollectionNameTypes).Column("CollectionNameTypes");
            Map(f => f.IsRecommended).Column("IsRecommended");

        }
    }
}
