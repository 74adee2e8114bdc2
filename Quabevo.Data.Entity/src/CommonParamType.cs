/*
 * Common parameter kinds; UnitParam carries a display description, and None is 100.
 */
using System.ComponentModel;

namespace Quabevo.Data.Entity
{
    public enum CommonParamType
    {
        [Description("物品单位")]
        UnitParam,

        None = 100,
    }
}
