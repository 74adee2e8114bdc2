/*
 * Groups report records under one category, holding the category code, its display name and the
 * record list, with change notifications for binding. Two static helpers support it.
 * ConvertCollection tags raw records with a category and icon type from the table in the other
 * part of this class, and GetReportTypeName turns such a category code back into a label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.Report;
using Caliburn.Micro;


namespace Quabevo.View.Report.ViewModels
{
    public partial class ReportRecordCollection : PropertyChangedBase
    {
        private IList<ReportRecord> _reportRecords;

        public string ReportType
        {
            get { return _reportType; }
            set
            {
                _reportType = value;
                NotifyOfPropertyChange(() => ReportType);
            }
        }

        public string ReportTypeName
        {
            get { return _reportTypeName; }
            set
            {
                _reportTypeName = value;
                NotifyOfPropertyChange(() => ReportTypeName);
            }
        }

        public IList<ReportRecord> ReportRecords
        {
            get { return _reportRecords; }
            set
            {
                _reportRecords = value;
                NotifyOfPropertyChange(() => ReportRecords);
            }
        }

        /// <summary>
        /// Changes each record in place and returns the same list. For example, a record with
        /// Entitle "ProjectAggregate" gets ReportType "0" and DisplayIconType "3".
        /// </summary>
        public static IList<ReportRecord> ConvertCollection(IList<ReportRecord> allReportRecords)
        {
            // Builds the lookup table on first use, so callers need no separate setup call.
            if (_reportTypeContainer == null)
            {
                InitReportContainer();
            }
            foreach (var reportRecord in allReportRecords)
            {
                var t = _reportTypeContainer.FirstOrDefault(item => item.Item1 == reportRecord.Entitle);
                // The null check covers records whose Entitle is absent from the table; such
                // records are left unchanged.
                if (t != null && !t.Item1.IsNullOrEmpty())
                {
                    reportRecord.ReportType = ((int)t.Item2).ToString();
                    reportRecord.DisplayIconType = ((int)t.Item3).ToString();
                }
            }
            return allReportRecords;
        }
        /// <summary>
        /// Accepts either the numeric string or the enum name. For example, "2" parses to Order and
        /// returns that category's label, while "7" parses to an undefined value that has no
        /// dictionary entry and returns an empty string.
        /// </summary>
        public static string GetReportTypeName(string reportType)
        {
            if (_reportTypeNameContainer == null)
            {
                _reportTypeNameContainer = new Dictionary<ReportRecordType, string>();               
                _reportTypeNameContainer.Add(ReportRecordType.PurchaseRequisition, "请购报表");
                _reportTypeNameContainer.Add(ReportRecordType.Order, "订购报表");
                _reportTypeNameContainer.Add(ReportRecordType.ReceiveAndReturn, "收退货报表");
                _reportTypeNameContainer.Add(ReportRecordType.Warehouse, "库存报表");
                _reportTypeNameContainer.Add(ReportRecordType.Payment, "付款报表");
                _reportTypeNameContainer.Add(ReportRecordType.Other, "其他报表");
            }
            ReportRecordType parsedType;
            string returnString;
            if (Enum.TryParse(reportType, out parsedType) && _reportTypeNameContainer.TryGetValue(parsedType, out returnString))
            {
                return returnString;
            }
            // Text that cannot be parsed, or a value with no name, yields an empty string rather
            // than null.
            return string.Empty;
        }
    }
}
