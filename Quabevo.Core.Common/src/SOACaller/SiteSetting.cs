/*
 * Holds the service addresses and mail settings, read from an XML file by XmlSerializer, which
 * maps elements onto the public read/write properties. LoadData returns the built-in values from
 * GetDefault when the file is missing or cannot be deserialized. Otherwise it keeps what the file
 * gave and fills each address property that is still null with the same built-in value. The other
 * properties keep whatever the file held.
 */
namespace Quabevo.Core.Common.SOACaller
{
    using System;
    using System.IO;

    public class SiteSetting
    {
        /// <summary>
        /// Returns a new instance on every call, so a caller changing it does not affect later
        /// defaults. The same values are repeated in LoadData's null checks, so a changed default
        /// must be changed in both places.
        /// </summary>
        private static SiteSetting GetDefault()
        {
            SiteSetting setting = new SiteSetting()
            {
                AcltUri = "http://203.0.113.36:1107",
                SoaUri = "http://www.tradeportal.example/Sn/SN.SOA/Service.asmx",
                AppServerUri = "http://203.0.113.39:9999",
                LoginUri = "http://203.0.113.39:8888",
                InquireUri = "http://203.0.113.39:8888",
                CategoryUri = "http://203.0.113.39:8888",
                QuotationUri = "http://203.0.113.39:8888",
                TradeHostSite = "http://www.tradeportal.example/Sn/SN.B2BTrade/StaticService.asmx",
                TradeVOHostSite = "http://www.tradeportal.example/Sn/SN.B2BTrade/TradeVOService.asmx",
                HostSite = "http://www.tradeportal.example/Sn/SN.IP/ContractBringService.asmx",
                MailHost = "mail.tradeportal.example"
            };
            return setting;
        }

        public static SiteSetting LoadData(string file)
        {
            // File.Exists is also false for a null or invalid path, so those paths get the
            // defaults too.
            if (!File.Exists(file))
            {
                return GetDefault();
            }
            // Declared outside the try so the finally block can close the reader.
            System.Xml.Serialization.XmlSerializer xmlSerializer = null;
            StreamReader sr = null;
            SiteSetting setting = null;
            try
            {
                xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SiteSetting));
                sr = new StreamReader(file);
                setting = xmlSerializer.Deserialize(sr) as SiteSetting;
            }
            catch (Exception)
            {
                // Any failure, such as an unreadable file or malformed XML, discards the whole
                // file, so the key and mail password come back null rather than as read.
                return GetDefault();
            }
            finally
            {
                // The reader is null when opening the file failed; the finally block runs even
                // after the return in the catch.
                if (sr != null)
                {
                    sr.Close();
                }
            }
            // Elements absent from the XML leave their property null, and those get the default
            // here. Only null is replaced, so an empty element such as <SoaUri></SoaUri> stays an
            // empty string.
            setting.SoaUri = setting.SoaUri ?? "http://www.tradeportal.example/Sn/SN.SOA/Service.asmx";
            setting.AcltUri = setting.AcltUri ?? "http://203.0.113.36:1107";
            setting.AppServerUri = setting.AppServerUri ?? "http://203.0.113.39:9999";
            setting.LoginUri = setting.LoginUri ?? "http://203.0.113.39:8888";
            setting.InquireUri = setting.InquireUri ?? "http://203.0.113.39:8888";
            setting.CategoryUri = setting.CategoryUri ?? "http://203.0.113.39:8888";
            setting.QuotationUri = setting.QuotationUri ?? "http://203.0.113.39:8888";
            setting.TradeHostSite = setting.TradeHostSite ?? "http://www.tradeportal.example/Sn/SN.B2BTrade/StaticService.asmx";
            setting.TradeVOHostSite = setting.TradeVOHostSite ??  "http://www.tradeportal.example/Sn/SN.B2BTrade/TradeVOService.asmx";
            setting.HostSite = setting.HostSite ?? "http://www.tradeportal.example/Sn/SN.IP/ContractBringService.asmx";
            setting.MailHost = setting.MailHost ?? "mail.tradeportal.example";
            return setting;
        }

        /// <summary>
        /// The backing fields hold the values with no checks; the accessors only read and write
        /// them.
        /// </summary>
        private string m_AcltUri;
        public string AcltUri
        {
            get { return m_AcltUri; }
            set { m_AcltUri = value; }
        }

        private string m_SoaUri;
        public string SoaUri
        {
            get { return m_SoaUri; }
            set { m_SoaUri = value; }
        }

        private string m_AppServerUri;
        public string AppServerUri
        {
            get { return m_AppServerUri; }
            set { m_AppServerUri = value; }
        }

        private string m_LoginUri;
        public string LoginUri
        {
            get { return m_LoginUri; }
            set { m_LoginUri = value; }
        }

        private string m_InquireUri;
        public string InquireUri
        {
            get { return m_InquireUri; }
            set { m_InquireUri = value; }
        }

        private string m_QuotationUri;
        public string QuotationUri
        {
            get { return m_QuotationUri; }
            set { m_QuotationUri = value; }
        }

        private string m_CategoryUri;
        public string CategoryUri
        {
            get { return m_CategoryUri; }
            set { m_CategoryUri = value; }
        }

        private string m_HostSite;
        public string HostSite
        {
            get { return m_HostSite; }
            set { m_HostSite = value; }
        }

        private string m_TradeHostSite;
        public string TradeHostSite
        {
            get { return m_TradeHostSite; }
            set { m_TradeHostSite = value; }
        }


        /// <summary>
        /// The key shared with the services; not an address, so it has no default.
        /// </summary>
        public string SoaPrivateKey { get; set; }

        /// <summary>
        /// Unlike the key and password, MailHost is defaulted in both GetDefault and LoadData.
        /// </summary>
        public string MailHost { get; set; }

        /// <summary>
        /// The password of the error reports' mail account; not an address, so it has no default.
        /// </summary>
        public string MailPassword { get; set; }

        private string m_TradeVOHostSite;
        public string TradeVOHostSite
        {
            get { return m_TradeVOHostSite; }
            set { m_TradeVOHostSite = value; }
        }
    }
}
