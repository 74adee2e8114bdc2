/*
 * UnitParam is a CommonParam whose kind the constructor presets to UnitParam.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 计量单位类
    /// </summary>
    public class UnitParam : CommonParam
    {
        public UnitParam()
        {
            ParamTypeEnum = CommonParamType.UnitParam;
        }

        /// <summary>
        /// 复制计量单位
        /// </summary>
        /// <param name="copyInfo"></param>
        /// <returns></returns>
        public static UnitParam Copy(CommonParam copyInfo)
        {
            // The constructor presets the kind, but ParamType is then overwritten with the
            // source's string, so copying a non-unit parameter yields a UnitParam object that
            // holds the other kind; ParamOrder is not copied.
            var unitInfo = new UnitParam();
            unitInfo.Id = copyInfo.Id;
            unitInfo.ParamName = copyInfo.ParamName;
            unitInfo.OrderNo = copyInfo.OrderNo;
            unitInfo.ParamType = copyInfo.ParamType;
            return unitInfo;
        }
    }
}
