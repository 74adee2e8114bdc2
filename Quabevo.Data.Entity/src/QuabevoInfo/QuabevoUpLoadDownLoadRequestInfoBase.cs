/*
 * Base for requests sent through SOACaller20.DownloadStringByPost with Url and FormData; the
 * caller gets back a plain string.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public abstract class QuabevoUpLoadDownLoadRequestInfoBase : QuabevoAcltRequestInfoBase
    {
        /// <summary>
        /// timeout is passed through unchanged; the default is 0.
        /// </summary>
        public string Request(int timeout = 0)
        {
            return SOACaller20.DownloadStringByPost(Url, FormData, timeout);
        }
    }
}
