using System;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// An error of the adapter: Msg is the text meant for the user, Ex the error behind it.
    /// </summary>
    public class SysWebException : Exception
    {
        public SysWebException(string msg, Exception ex)
            : base(msg, ex)
        {
            Msg = msg;
            Ex = ex;
        }

        public string Msg { get; private set; }

        public Exception Ex { get; private set; }
    }
}
