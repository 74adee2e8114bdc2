/*
 * Serializable pair of plain strings: one chart text, one report text.
 */
using System;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class BaseActiiveRePortsReportInfo
    {
        public string ChartText { get; set; }
        public string ReportText { get; set; }
    }

}
