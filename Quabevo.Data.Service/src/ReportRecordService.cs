/*
 * Service for saved report records that forwards queries to the injected repository and decides
 * how a record is written. Save either deletes a flagged record or replaces the record found by
 * the item's Entitle through delete-then-insert, each inside one UnitOfWork. SaveWithoutTran
 * instead picks delete, modify or insert by Id and opens no unit of work itself.
 */
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Report;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;

namespace Quabevo.Data.Service
{
    public class ReportRecordService : IReportRecordService, ICommonHandler<ReportRecord>
    {
        #region attr

        private readonly IReportRecordRepository ReportRecordRepository;

        #endregion

        #region LoadData

        public ReportRecordService(IReportRecordRepository _reportRecordRepository)
        {
            ReportRecordRepository = _reportRecordRepository;
        }

        #endregion

        public void Save(ReportRecord item)
        {
            // A null item is ignored.
            if (item == null) return;

            // Only IsDeleted is checked, not Id, so an unflagged item always takes the replace
            // path even when it already has an Id.
            if (item.IsDeleted)
            {
                DeleteRecord(item);
                return;
            }

            SaveData(item);
        }

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return ReportRecordRepository.GetRowCount(IsincludeDeleted);
        }

        public ReportRecord GetMirror(ReportRecord item, bool IsRelatedDataInclude = true)
        {
            return ReportRecordRepository.GetMirror(item.Id);
        }

        /// <summary>
        /// A saved report setting has no related data, so the entity comes back as given.
        /// </summary>
        public ReportRecord GetRelativeEntity(ReportRecord Entity)
        {
            return Entity;
        }

        public ReportRecord GetReportRecord(string reportKey)
        {
            return ReportRecordRepository.GetReportRecord(reportKey);
        }

        public void SaveWithoutTran(ReportRecord item)
        {
            if (item == null) return;

            // Example: Id 5 with IsDeleted goes to DeleteRecord, and Id 5 without it goes to
            // ModifyRecord. Id 0 goes to InsertRecord even if IsDeleted is set.
            if (item.Id > 0)
            {
                if (item.IsDeleted)
                {
                    ReportRecordRepository.DeleteRecord(item);
                    return;
                }

                ReportRecordRepository.ModifyRecord(item);

                return;
            }

            ReportRecordRepository.InsertRecord(item);
        }

        public int GetCommonReportCount()
        {
            return ReportRecordRepository.GetCommonReportCount();
        }

        public IList<ReportRecord> GetCommonReports()
        {
            return ReportRecordRepository.GetCommonReports();
        }

        public IEnumerable<ReportRecord> GetViewList()
        {
            return ReportRecordRepository.GetViewList();
        }

        private void DeleteRecord(ReportRecord item)
        {
            using (UnitOfWork tran = new UnitOfWork())
            {
                ReportRecordRepository.DeleteRecord(item);

                tran.Complete();
            }
        }

        private void SaveData(ReportRecord item)
        {
            // The existing record is looked up before the unit of work opens, using item.Entitle
            // as the report key.
            var currentModel = ReportRecordRepository.GetReportRecord(item.Entitle);

            using (UnitOfWork tran = new UnitOfWork())
            {
                // Delete and insert share one unit and Complete follows both, so an exception in
                // either skips Complete.
                ReportRecordRepository.DeleteRecord(currentModel);

                ReportRecordRepository.InsertRecord(item);

                tran.Complete();
            }
        }
    }
}
