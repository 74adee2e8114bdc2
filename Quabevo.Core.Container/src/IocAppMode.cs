/*
 * Declares three container application modes as an enumeration.
 */
namespace Quabevo.Core.Container
{
    public enum IocAppMode
    {
        /// <summary>
        /// Numbering starts at 2, so ForceNew is 3, StateLess is 4, and the default value 0 matches
        /// no member.
        /// </summary>
        New = 2,
        ForceNew,
        StateLess
    }
}
