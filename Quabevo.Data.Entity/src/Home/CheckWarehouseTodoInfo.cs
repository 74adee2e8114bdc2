using Quabevo.Core.WPF.Common.LanguageEx;
using System;

namespace Quabevo.Data.Entity.Home
{
    public class CheckWarehouseTodoInfo : ITodoBillInfo
    {
        public string RemindName
        {
            // The name is looked up on each read, so it follows the current language.
            get { return LanguageReader.GetValue("WarehouseCheck"); }
        }

        public DateTime? CheckDate { get; set; }

        public TodoInfo TodoInfo { get; set; }
    }
}
