using System;
using System.Collections.Specialized;
using Quabevo.Core.Common.SOACaller.Builder;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Base of the requests to the client (Aclt) service. A subclass that talks to another
    /// service overrides BaseUrl. A request is built by its New method (form fields, headers) and
    /// sent with Request, which reads the JSON reply into the given type.
    /// </summary>
    public abstract class QuabevoAcltRequestInfoBase
    {
        private readonly NameValueCollection m_FormData = new NameValueCollection();
        private readonly NameValueCollection m_HeaderData = new NameValueCollection();

        protected QuabevoAcltRequestInfoBase()
        {
        }

        public abstract HttpMethod HttpMethod { get; }

        /// <summary>
        /// The path of the call, appended to BaseUrl as written.
        /// </summary>
        protected abstract string UrlPart { get; }

        protected virtual string BaseUrl
        {
            get { return QuabevoWebApiUrl.AcltUri; }
        }

        /// <summary>
        /// Fields sent as the form of a POST (as the query of a GET).
        /// </summary>
        public NameValueCollection FormData
        {
            get { return m_FormData; }
        }

        /// <summary>
        /// HTTP headers sent with the request.
        /// </summary>
        public NameValueCollection HeaderData
        {
            get { return m_HeaderData; }
        }

        public virtual string Url
        {
            get { return BaseUrl + UrlPart; }
        }

        /// <summary>
        /// Sends the request with the default timeout; null (default) when it fails.
        /// </summary>
        public virtual TResult Request<TResult>()
        {
            return Request<TResult>(0);
        }

        /// <summary>
        /// Timeout in milliseconds (0: the default). Any failure (network, HTTP status, reply that
        /// is no such JSON) gives default(TResult).
        /// </summary>
        public TResult Request<TResult>(int timeout)
        {
            try
            {
                return RequestWithException<TResult>(timeout);
            }
            catch (Exception)
            {
                return default(TResult);
            }
        }

        /// <summary>
        /// As Request, but network and HTTP failures reach the caller.
        /// </summary>
        public TResult RequestWithException<TResult>(int timeout)
        {
            if (HttpMethod == HttpMethod.Get)
            {
                return Get<TResult>(timeout);
            }
            var request = HttpMethod == HttpMethod.Post ? RequestBuilder.Post(Url)
                : HttpMethod == HttpMethod.Put ? RequestBuilder.Put(Url)
                : RequestBuilder.Delete(Url);
            return Prepare(request, timeout).ExecuteWithException<TResult>();
        }

        protected virtual TResult Get<TResult>(int timeout = 0)
        {
            return Prepare(RequestBuilder.Get(Url), timeout).ExecuteWithException<TResult>();
        }

        private Request Prepare(Request request, int timeout)
        {
            foreach (var key in m_FormData.AllKeys)
            {
                request.Param(key, m_FormData[key]);
            }
            foreach (var key in m_HeaderData.AllKeys)
            {
                request.Header(key, m_HeaderData[key]);
            }
            if (timeout > 0)
            {
                request.Timeout(timeout);
            }
            return request;
        }
    }
}
