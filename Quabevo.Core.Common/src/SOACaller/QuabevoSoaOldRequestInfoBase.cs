using System;
using System.Collections.Specialized;
using System.Linq;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Base of the older SOA calls: the path is appended to SoaClientV2, the login token and the
    /// client marks travel in the query string (as the download addresses of BreakPointTaskBase
    /// write them: _cw_, _sub_system_id_, _token_, _un_, simp), and a posted entity is one JSON
    /// form field.
    /// </summary>
    public abstract class QuabevoSoaOldRequestInfoBase : QuabevoAcltRequestInfoBase
    {
        /// <summary>
        /// The subsystem a token is made for unless the caller names another.
        /// </summary>
        public const string DefaultSubsystem = "quabevo.logon";

        /// <summary>
        /// The form field that carries the entity of AddFomDataCollJson_.
        /// </summary>
        public const string JsonFormField = "json";

        private readonly NameValueCollection m_QueryStringData = new NameValueCollection();

        protected QuabevoSoaOldRequestInfoBase()
        {
        }

        protected override string BaseUrl
        {
            get { return QuabevoWebApiUrl.SoaClientV2; }
        }

        public NameValueCollection QueryStringData
        {
            get { return m_QueryStringData; }
        }

        /// <summary>
        /// BaseUrl + UrlPart, then "?" and the escaped query fields in the order first set.
        /// </summary>
        public override string Url
        {
            get
            {
                var url = base.Url;
                if (m_QueryStringData.Count == 0)
                {
                    return url;
                }
                return url + "?" + string.Join("&", m_QueryStringData.AllKeys.Select(key =>
                    Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(m_QueryStringData[key] ?? string.Empty)));
            }
        }

        /// <summary>
        /// The token of the user named by token (a login name), made with the shared key, with
        /// that name as _un_; without a name the token is made for this client's id and no _un_
        /// is sent.
        /// </summary>
        public void AddQueryStringDataToken(string token = null, string subsystem = null)
        {
            m_QueryStringData.Set("_sub_system_id_", subsystem ?? DefaultSubsystem);
            m_QueryStringData.Set("_token_", SOACaller20.CreateToken(CoFuncHelper.SOAPrivateKey, token ?? Computer.ClientId));
            if (token != null)
            {
                m_QueryStringData.Set("_un_", token);
            }
        }

        /// <summary>
        /// Marks the call as one from the client (_cw_=1).
        /// </summary>
        public void AddQueryStringDataCw()
        {
            m_QueryStringData.Set("_cw_", "1");
        }

        /// <summary>
        /// The marks every GET ends with: the client mark and simp=1 (this edition).
        /// </summary>
        public void AddQueryStringDataForGet()
        {
            AddQueryStringDataCw();
            m_QueryStringData.Set("simp", "1");
        }

        /// <summary>
        /// The query of a POST made as the given user: the token and the client marks.
        /// </summary>
        public void AddQueryStringDataForPost(string loginName)
        {
            AddQueryStringDataToken(loginName);
            AddQueryStringDataForGet();
        }

        /// <summary>
        /// Puts the entity, serialized as JSON, into the form.
        /// </summary>
        public void AddFomDataCollJson_<T>(T entity)
        {
            FormData.Set(JsonFormField, JsonConvertHelper.SerializeObject(entity));
        }
    }
}
