/*
 * Supplies a coding-rule check that ignores both services it receives and always returns true.
 */
using Quabevo.Data.Service;

namespace Quabevo.View.Base
{
    public class ViewHelper
    {
        internal static bool MakeCoding_Rule(IProdInfoService prodInfoService, ICommonParamService commonParamService)
        {
            return true;
        }
    }
}
