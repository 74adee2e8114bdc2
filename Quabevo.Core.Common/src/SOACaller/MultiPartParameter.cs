/*
 * Builds a multipart/form-data request body in memory. The constructor picks one boundary per
 * instance and encodes its delimiter lines once as UTF-8. Each Set method appends whole parts to
 * the shared byte list and returns the same instance, so calls chain, and End appends the closing
 * delimiter and returns the bytes. ContentType carries that boundary, so the header and the body
 * must come from one instance.
 */
namespace Quabevo.Core.Common.SOACaller
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Text;

    public class MultiPartParameter
    {
        private readonly Encoding m_Encoding = System.Text.Encoding.UTF8;
        private readonly String m_Boundary;
        private readonly String m_BoundaryData;
        private readonly String m_BoundaryEnd;
        private readonly Byte[] m_BoundaryDataBytes;
        private readonly Byte[] m_BoundaryEndBytes;
        private readonly List<Byte> m_Data = new List<Byte>();

        public MultiPartParameter()
        {
            // The "b" format writes the GUID in braces, so each instance gets its own boundary.
            m_Boundary = Guid.NewGuid().ToString("b");
            m_BoundaryData = "--" + m_Boundary + "\r\n";
            m_BoundaryDataBytes = m_Encoding.GetBytes(m_BoundaryData);

            m_BoundaryEnd = "--" + m_Boundary + "--\r\n";
            m_BoundaryEndBytes = m_Encoding.GetBytes(m_BoundaryEnd);
        }

        public String ContentType
        {
            get
            {
                return String.Format("multipart/form-data; boundary={0}", m_Boundary);
            }
        }

        /// <summary>
        /// 设置文本数据参数
        /// </summary>
        public MultiPartParameter SetStringPart(NameValueCollection data)
        {
            StringBuilder m_StringBuilder = new StringBuilder();
            // A key with several values is written once, with its values joined by commas as the
            // indexer returns them; an empty collection appends nothing.
            foreach (var key in data.AllKeys)
            {
                var value = data[key];
                m_StringBuilder.Append(m_BoundaryData);
                // The blank line ends the part header and the trailing CRLF ends the value; name
                // and value are inserted unescaped.
                m_StringBuilder.AppendFormat("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n", key, value);
            }

            var buffer = m_Encoding.GetBytes(m_StringBuilder.ToString());
            m_Data.AddRange(buffer);
            return this;
        }

        /// <summary>
        /// 设置文本数据参数
        /// </summary>
        public MultiPartParameter SetStringPart(string name, string value)
        {
            StringBuilder m_StringBuilder = new StringBuilder();
            m_StringBuilder.Append(m_BoundaryData);
            m_StringBuilder.AppendFormat("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n", name, value);

            var buffer = m_Encoding.GetBytes(m_StringBuilder.ToString());
            m_Data.AddRange(buffer);
            return this;
        }

        /// <summary>
        /// 设置二进制数据参数（例如文件Buffer）
        /// </summary>
        /// <param name="name">Post名称</param>
        /// <param name="fileName">文件名称</param>
        /// <param name="fileBytes">文件内容</param>
        public MultiPartParameter SetFilePart(string name, string fileName, byte[] fileBytes)
        {
            var fileData = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\";Content-Type: application/octet-stream\r\n\r\n", name, fileName);
            var fileDataEndBytes = m_Encoding.GetBytes("\r\n");
            var fileBytesBufferData = m_Encoding.GetBytes(fileData);

            List<byte> bufferList = new List<byte>();
            bufferList.AddRange(m_BoundaryDataBytes);
            bufferList.AddRange(fileBytesBufferData);
            // File content is copied byte for byte, bypassing the text encoding.
            bufferList.AddRange(fileBytes);
            bufferList.AddRange(fileDataEndBytes);
            m_Data.AddRange(bufferList);

            return this;
        }

        /// <summary>
        /// Call End last: the body is the parts in call order, then the closing delimiter.
        /// </summary>
        public Byte[] End()
        {
            m_Data.AddRange(m_BoundaryEndBytes);
            return m_Data.ToArray();
        }
    }
}
