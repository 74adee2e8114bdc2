/*
 * Report wrapper adding nothing to its base's chart and report texts.
 */
using System;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    [Serializable]
    public class ActiiveRePortsReportInfo : BaseActiiveRePortsReportInfo
    {
    }

}
