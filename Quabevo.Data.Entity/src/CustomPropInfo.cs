/*
 * Describes one user-defined parameter of a business module. The module is stored only as a
 * string, which ModuleType parses and writes back. Setting Module raises change notifications for
 * both Module and ModuleType, so bindings on either refresh. The localized caption, ordering
 * number and hide-delete flag are all computed from the stored strings rather than kept in fields.
 * The static GetCount overloads give how many custom parameters a module type allows, either
 * directly or after converting a SystemModule.
 */
using System;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 自定义参数信息类 
    /// </summary>
    public class CustomPropInfo: NotifyEntity
    {
        #region Public Properties

        /// <summary>
        /// 自定义参数模块类型
        /// </summary>
        public virtual CustomPropType ModuleType
        {
            get
            {
                // Module is the only stored state, and the enum is parsed on every read, so the
                // two cannot drift apart.
                return EnumParser.Parse<CustomPropType>(Module);
            }
            // Stores the enum's name, for example SaleCustomPropInfo, so a value set here reads
            // back unchanged through the getter.
            set { Module = value.ToString(); }
        }

        /// <summary>
        /// 参数模块名称
        /// </summary>
        public virtual string TypeNameCn
        {
            get
            {
                // Each known module type maps to a language-resource key, and purchase orders use
                // the PurchaseManage key. Any other value, including None, yields an empty
                // caption.
                switch (this.ModuleType)
                {
                    case CustomPropType.ProdCustomPropInfo:
                        return LanguageReader.GetValue("ProductManager");
                    case CustomPropType.SupplierCustomPropInfo:
                        return LanguageReader.GetValue("SupplierManager");
                    case CustomPropType.CustomerCustomPropInfo:
                        return LanguageReader.GetValue("CustomerManage");
                    case CustomPropType.OrderBillCustomPropInfo:
                        return LanguageReader.GetValue("PurchaseManage");
                    case CustomPropType.SaleCustomPropInfo:
                        return LanguageReader.GetValue("SaleManage");
                    case CustomPropType.EnterWareCustomPropInfo:
                        return LanguageReader.GetValue("EnterWarehouseManage");
                    case CustomPropType.OutWareCustomPropInfo:
                        return LanguageReader.GetValue("OutWarehouseManage");
                    default:
                        return string.Empty;
                }
            }
        }

        private string _propName;

        [JsonProperty("propName")]
        public virtual string PropName
        {
            // Null is stored as given but read back as an empty string, so callers and
            // IsHideDelete never see null.
            get { return _propName ?? string.Empty; }
            set
            {
                _propName = value;
                NotifyOfPropertyChange(() => PropName);
            }
        }

        /// <summary>
        /// 映射字段名称
        /// </summary>
        [JsonProperty("mappingName")]
        public string MappingName { get; set; }

        public virtual int ParamOrder
        {
            get
            {
                // The order is the ModuleType's underlying integer, so all parameters of one
                // module share the same value.
                return (int)ModuleType;
            }
        }

        private string _module;

        [JsonProperty("customInfoType")]
        public virtual string Module
        {
            get { return _module; }
            set
            {
                _module = value;
                NotifyOfPropertyChange(() => Module);
                NotifyOfPropertyChange(() => ModuleType);
            }
        }

        public virtual bool IsHideDelete
        {
            get
            {
                // True when no name is set. A null name counts too, because the PropName getter
                // turns it into an empty string.
                return string.IsNullOrEmpty(PropName);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Product, supplier and customer modules allow 5 parameters, the four bill modules allow 3
        /// and None allows 0. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetCount(CustomPropType moduleType)
        {
            switch (moduleType)
            {
                case CustomPropType.None:
                    return 0;
                case CustomPropType.ProdCustomPropInfo:
                case CustomPropType.SupplierCustomPropInfo:
                case CustomPropType.CustomerCustomPropInfo:
                    return 5;
                case CustomPropType.OrderBillCustomPropInfo:
                case CustomPropType.SaleCustomPropInfo:
                case CustomPropType.EnterWareCustomPropInfo:
                case CustomPropType.OutWareCustomPropInfo:
                    return 3;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static int GetCount(SystemModule systemModule)
        {
            // ModuleConfig supplies the CustomPropType for the system module, which then goes
            // through the same switch.
            return GetCount(ModuleConfig.GetCustomPropModule(systemModule));
        }
        #endregion

        /// <summary>
        /// The class holds no collections, so there is nothing to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
            
        }
    }
}
