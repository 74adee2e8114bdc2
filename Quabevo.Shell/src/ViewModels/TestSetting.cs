/*
 * Reads the automated-test settings, which hold only the login URI, by XML-deserializing a file
 * into a TestSetting.
 */
using System.Xml.Serialization;
using Quabevo.Core.Common.Helpers;
using System.Windows;
using System.IO;
using System.Xml;

namespace Quabevo.Shell.ViewModels
{
    /// <summary>
    /// 自动化测试参数
    /// </summary>
    public class TestSetting
    {
        /// <summary>
        /// 登陆URL
        /// </summary>
        public string LoginUri { get; set; }

        public static TestSetting LoadData(string file)
        {
            XmlSerializer se = new XmlSerializer(typeof(TestSetting));
            StreamReader reader = new StreamReader(file);
            // DTDs are prohibited and no resolver is set, so a file with a DOCTYPE throws instead
            // of loading outside content.
            XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            TestSetting setting = se.Deserialize(xmlReader) as TestSetting;
            reader.Close();

            return setting;
        }
    }
}
