/*
 * Response wrappers: the list response reads its "data" array into Project items, and the detail
 * response reads a single Project from "data". Project holds a number and a name, and each raises
 * a change notification when set.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    public class QuabevoProjectListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<Project> Infos { set; get; }
    }

    public class QuabevoProjectDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public Project Info { set; get; }
    }

    public class Project : NotifyEntity
    {
        private string _projectNo;
        private string _projectName;

        /// <summary>
        /// This property has no JsonProperty attribute, so Json.NET binds it by its own name,
        /// ignoring case; a JSON "projectNo" also fills it.
        /// </summary>
        public virtual string ProjectNo
        {
            get { return _projectNo; }
            set
            {
                _projectNo = value;
                NotifyOfPropertyChange(() => ProjectNo);
            }
        }

        [JsonProperty("projectName")]
        public virtual string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        public override void ResetObservableCollection()
        {
        }
    }
}
