/*
 * Defines the kinds of general parameter and the CommonParam entity, which stores one parameter's
 * kind, name and sort number and is serialized to JSON and mapped to INFRA_COMMON_PARAM by
 * CustomCommonParamMapper. The kind is held only as a string in ParamType. ParamTypeEnum,
 * ParamTypeChs and ParamTypeOrder are computed from that string on each read, and setting
 * ParamType raises change notifications for both the string and the enum view. New and Copy build
 * fresh instances. ToDerived uses reflection to copy the readable CommonParam properties into a
 * new derived instance such as UnitParam.
 */
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 一般参数类型
    /// </summary>
    public enum CommonParamType
    {
        /// <summary>
        /// 计量单位
        /// </summary>
        UnitParam,
        MoneyType,
        ImportCountry,
        InvoiceType,
        Tax,
        BreedingPlace,
        PaymentMode,
        DeliveryMode,
        PaymentConvention,
        ReturnedReason,
        ReturnedMode,
        Department,
        OutReason,
        PaymentType,
        Project,
        /// <summary>
        /// 供应商等级 (the ranks typed in on the supplier detail)
        /// </summary>
        RankParam,
    }

    /// <summary>
    /// 一般参数
    /// </summary>
    public class CommonParam : NotifyEntity
    {
        /// <summary>
        /// Single backing store for the parameter kind; PARAM_TYPE and ParamTypeEnum both read and
        /// write through it.
        /// </summary>
        private string _paramType;
        /// <summary>
        /// 参数类型
        /// </summary>
        [JsonProperty("paramType")]
        public string ParamType
        {
            get { return _paramType; }
            set
            {
                _paramType = value;
                NotifyOfPropertyChange(() => ParamType);
                // ParamTypeEnum has no field of its own, so bindings on it learn of a change only
                // through this extra notification.
                NotifyOfPropertyChange(() => ParamTypeEnum);
            }
        }

        /// <summary>
        /// 参数类型: another name for ParamType (the column PARAM_TYPE)
        /// </summary>
        [JsonIgnore]
        public string PARAM_TYPE
        {
            // Pass-through alias, marked JsonIgnore so the kind is serialized once, under
            // paramType.
            get { return ParamType; }
            set { ParamType = value; }
        }

        /// <summary>
        /// 参数类型Enum
        /// </summary>
        public CommonParamType ParamTypeEnum
        {
            // The string holds an enum member name: setting ParamTypeEnum to RankParam stores
            // "RankParam", and this getter parses it back, so stored strings are tied to the
            // member names.
            get { return EnumParser.Parse<CommonParamType>(ParamType); }
            set { ParamType = value.ToString(); }
        }

        /// <summary>
        /// 参数类型显示文本
        /// </summary>
        public virtual string ParamTypeChs
        {
            get
            {
                // Only UnitParam has a localized label (resource key ProductUnit); every other
                // kind yields an empty string.
                switch (ParamTypeEnum)
                {
                    case CommonParamType.UnitParam:
                        return LanguageReader.GetValue("ProductUnit");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Uses the enum's declaration position, so UnitParam is 0, MoneyType 1 and RankParam 15;
        /// inserting or reordering members of CommonParamType shifts these values.
        /// </summary>
        public int ParamTypeOrder
        {
            get { return (int)ParamTypeEnum; }
        }

        /// <summary>
        /// Has no JsonProperty and no column in CustomCommonParamMapper; it is virtual so derived
        /// kinds can return their own fixed value.
        /// </summary>
        private int _paramOrder;
        /// <summary>
        /// 参数排序（各参数类各有固定值）
        /// </summary>
        public virtual int ParamOrder
        {
            get { return _paramOrder; }
            set { _paramOrder = value; NotifyOfPropertyChange(() => ParamOrder); }
        }

        private string _paramName;
        /// <summary>
        /// 参数名
        /// </summary>
        [JsonProperty("paramName")]
        public string ParamName
        {
            get { return _paramName; }
            set { _paramName = value; NotifyOfPropertyChange(() => ParamName); }
        }

        /// <summary>
        /// Nullable, so a parameter may have no sort number at all.
        /// </summary>
        private int? _orderno;
        /// <summary>
        /// 排序
        /// </summary>
        [JsonProperty("orderNo")]
        public int? OrderNo
        {
            get { return _orderno; }
            set { _orderno = value; NotifyOfPropertyChange(() => OrderNo); }
        }

        /// <summary>
        /// 空序号步长
        /// </summary>
        public static readonly int NullOrderNo = 1000;

        /// <summary>
        /// 最大序号
        /// </summary>
        public static readonly int MaxOrderNo = 999;

        /// <summary>
        /// 序号步长
        /// </summary>
        public static readonly int OrderNoStep = 10;


        /// <summary>
        /// Nothing to reset: the entity holds no observable collections.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// Setting ParamTypeEnum stores the member name in ParamType and raises both notifications.
        /// </summary>
        public static CommonParam New(CommonParamType paramType)
        {
            return new CommonParam { ParamTypeEnum = paramType };
        }

        /// <summary>
        /// 复制计量单位
        /// </summary>
        /// <param name="copyInfo"></param>
        /// <returns></returns>
        public static CommonParam Copy(CommonParam copyInfo)
        {
            // Starts from New, then overwrites ParamType with the source's raw string, so the copy
            // keeps the exact stored text. ParamOrder is not copied, and the result is a plain
            // CommonParam even when copyInfo is a derived type.
            var unitInfo = CommonParam.New(copyInfo.ParamTypeEnum);
            unitInfo.Id = copyInfo.Id;
            unitInfo.ParamName = copyInfo.ParamName;
            unitInfo.OrderNo = copyInfo.OrderNo;
            unitInfo.ParamType = copyInfo.ParamType;
            return unitInfo;
        }

        /// <summary>
        /// 对象转换 此时Child（是UnitParam）转Parent是不正确的，回报后会少属性不同步，但是我们需要这么使用
        /// </summary>
        /// <typeparam name="TDerived"></typeparam>
        /// <param name="base"></param>
        /// <returns></returns>
        public static TDerived ToDerived<TDerived>(CommonParam @base) where TDerived : CommonParam, new()
        {
            if (@base == null)
            {
                throw new ArgumentNullException("base");
            }
            // Because NonPublic is part of these constant flags, allowNonPublic is always true,
            // which lets GetGetMethod and GetSetMethod return non-public accessors as well.
            var bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            bool allowNonPublic = (bindingFlags & BindingFlags.NonPublic) == BindingFlags.NonPublic;
            // Requires a public parameterless constructor; for UnitParam that constructor presets
            // the kind, which the copy below then overwrites with the source's value.
            var derived = new TDerived();

            // Properties are read from CommonParam, not from TDerived, so values that live only in
            // properties of a derived source type are not carried over.
            var baseProperties = typeof(CommonParam).GetProperties(bindingFlags).Where(propBase =>
            {
                return propBase.GetGetMethod(allowNonPublic) != null;
            });
            foreach (var propBase in baseProperties)
            {
                // Matches the target by name and exact property type with no index parameters; a
                // property with the same name but another type is skipped.
                var propDerived = typeof(TDerived).GetProperty(
                    propBase.Name,
                    bindingFlags,
                    null,
                    propBase.PropertyType, new Type[0], null);
                // Computed properties such as ParamTypeChs and ParamTypeOrder have no setter and
                // are skipped. ParamType, PARAM_TYPE and ParamTypeEnum all have setters, so the
                // kind may be written several times, and the last write in reflection order wins.
                if (propDerived != null
                    && propDerived.GetSetMethod(allowNonPublic) != null
                    && propBase.GetIndexParameters().Length == 0
                    && propDerived.GetIndexParameters().Length == 0)
                {
                    // Each setter runs in full, so change notifications fire on the new instance
                    // during the copy.
                    propDerived.SetValue(derived, propBase.GetValue(@base, null), null);
                }
            }
            return derived;
        }
    }
}
