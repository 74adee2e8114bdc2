using System;

namespace Quabevo.Core.Infrastructure.CustomEx
{
    /// <summary>
    /// An error whose message is meant for the user: the shell shows it as it is instead of the error report.
    /// </summary>
    public class SysException : Exception
    {
        public SysException(string message) : base(message)
        {
        }
    }
}
