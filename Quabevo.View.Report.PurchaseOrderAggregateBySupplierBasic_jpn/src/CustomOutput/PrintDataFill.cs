using System.Collections.Generic;
using Quabevo.Core.Infrastructure.Extensions;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        public Quabevo.Core.Infrastructure.CommonTuple<string, System.Collections.Generic.IList<Quabevo.Data.Entity.ReportInfo.PurchaseOrderAggregateBySupplierBasicInfo>, double, decimal> _currentInfo;
        public PrintDataFill(ModuleType ModuleType, object currentInfo, global::Quabevo.Core.WPF.Infrastructure.Controls.PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            _currentInfo = currentInfo as Quabevo.Core.Infrastructure.CommonTuple<string, System.Collections.Generic.IList<Quabevo.Data.Entity.ReportInfo.PurchaseOrderAggregateBySupplierBasicInfo>, double, decimal>;
        }

        public override System.Data.DataSet GetData()
        {
            var _ds = new System.Data.DataSet();
            var _dt = new System.Data.DataTable();
            _dt.TableName = "详细信息";
            var columns = TableMataData.LoadTableMataDataFields(this.ModuleType);
            foreach (var columnName in columns)
            {
                switch (columnName)
                {
                    case "采购次数":
                    case "采购金额":
                        _dt.Columns.Add(columnName, typeof(double));
                        break;
                    default:
                        _dt.Columns.Add(columnName);
                        break;
                }
            }

            var index = 1;
            foreach (var info in this._currentInfo.Second)
            {
                _dt.Rows.Add(
                    info.SupplierName,
                    info.SupplierPropValue1,
                    info.SupplierPropValue2,
                    info.SupplierPropValue3,
                    info.SupplierPropValue4,
                    info.SupplierPropValue5,
                    info.PurchaseTimes,
                    info.PurchaseAmount,
                    info.Percent);
                index++;
            }
            _ds.Tables.Add(_dt);
            {
                var _dt1 = new System.Data.DataTable();
                _dt1.TableName = "基本信息";
                {
                    var columns1 = TableMataData.LoadTableMataDataTitles(this.ModuleType);
                    foreach (var columnName in columns1)
                    {
                        switch (columnName)
                        {
                            case "合计":
                            case "合计采购次数":
                                _dt1.Columns.Add(columnName, typeof(double));
                                break;
                            default:
                                _dt1.Columns.Add(columnName);
                                break;
                        }
                    }

                    _dt1.Rows.Add(this._currentInfo.First, this._currentInfo.Third, this._currentInfo.Fourth);
                    _ds.Tables.Add(_dt1);
                    return _ds;
                }
            }
        }
    }
}

namespace Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic_jpn.Properties.Resources",
                                                                                                                 typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
