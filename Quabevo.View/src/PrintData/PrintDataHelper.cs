/*
 * Exposes the print template list held by PrintBuilder as a static property, so view code can read
 * it without going through PrintBuilder.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Module.CustomOutPut.Common;

namespace Quabevo.View.PrintData
{
    public class PrintDataHelper
    {
        public static IList<PrintTemplateInfo> PrinteTemplates
        {
            get { return PrintBuilder.PrinteTemplates; }
        }

        public static void CheckSystemFile(ModuleType type)
        {
        }
    }
}
