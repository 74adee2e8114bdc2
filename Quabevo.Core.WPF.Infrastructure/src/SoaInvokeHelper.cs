using System;
using System.Threading.Tasks;

namespace Quabevo.Core.WPF.Infrastructure
{
    /// <summary>
    /// Runs calls to the cloud service (logs, usage records, uploads) off the UI thread, so the
    /// screen does not wait for the network.
    /// </summary>
    public static class SoaInvokeHelper
    {
        public static Task TaskStart(Action action)
        {
            return Task.Factory.StartNew(action);
        }
    }
}
