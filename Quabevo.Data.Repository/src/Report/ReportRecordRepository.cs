/*
 * Serves report records from two stores. The list of common reports lives as JSON in a file named
 * CR under UrlHelper.AppDataLocalPath, while the other members query the REPORT_RECORD table
 * through the generic Respository base. Save reads the whole file list, changes it and writes it
 * all back, so each Save rewrites the file in full.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository.Report
{
    internal class ReportRecordRepository : Respository<ReportRecord>, IReportRecordRepository
    {
        public ReportRecord GetCommonReport(string reportKey)
        {
            var reports = GetCommonReports();
            if (reports == null) return null;
            return reports.FirstOrDefault(x => x.Entitle == reportKey);
        }

        public IList<ReportRecord> GetCommonReports()
        {
            // A missing file and a JSON null both yield an empty list, so callers can add to the
            // result.
            if (!IsFileExist) return new List<ReportRecord>();
            using (var reader = new BinaryReader(new FileStream(FilePath, FileMode.Open)))
            {
                string strData = reader.ReadString();
                IList<ReportRecord> list = JsonConvertHelper.DeserializeObject<IList<ReportRecord>>(strData) ?? (new List<ReportRecord>());
                return list;
            }
        }


        public void Save(ReportRecord info)
        {
            var records = GetCommonReports();
            var record = records.FirstOrDefault(x => x.Entitle == info.Entitle);
            // Save toggles membership by Entitle: a report not yet stored is added, and one
            // already stored has its stored copy removed. IsCommon on the passed object flips in
            // both cases, so an unstored report with IsCommon false is written with true.
            info.IsCommon = !info.IsCommon;
            if (record == null)
            {
                records.Add(info);
            }
            else
            {
                records.Remove(record);
            }

            string strData = JsonConvertHelper.SerializeObject(records);
            using (var writer = new BinaryWriter(new FileStream(FilePath, FileMode.Create)))
            {
                writer.Write(strData);
            }

        }

        public ReportRecord GetMirror(long id)
        {
            return GetEntityById(id);
        }

        public ReportRecord GetReportRecord(string reportKey)
        {
            return GetList("select * from REPORT_RECORD where Entitle=@reportKey and IsDeleted=0", new { reportKey }).FirstOrDefault();
        }

        public void DeleteRecord(ReportRecord info)
        {
            if (info == null) return;
            Remove(info);
        }

        public void ModifyRecord(ReportRecord info)
        {
            Modify(info);
        }

        public void InsertRecord(ReportRecord info)
        {
            Add(info);
        }

        public int GetCommonReportCount()
        {
            // COUNT comes back as a long; a null result counts as 0, and the value is narrowed to
            // int.
            return (int)(GetDataByScalar<long>("select count(*) from REPORT_RECORD where IsCommon=1 and IsDeleted=0") ?? 0);
        }

        public IEnumerable<ReportRecord> GetViewList()
        {
            // ToList runs the query at once instead of returning a lazy sequence.
            return GetList("select * from REPORT_RECORD where IsDeleted=0").ToList();
        }

        private string FilePath
        {
            get
            {
                var path = Path.Combine(UrlHelper.AppDataLocalPath, "CR");
                return path;
            }
        }

        private bool IsFileExist
        {
            get { return System.IO.File.Exists(FilePath); }
        }

    }
}
