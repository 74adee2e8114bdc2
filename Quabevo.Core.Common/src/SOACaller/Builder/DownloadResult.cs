namespace Quabevo.Core.Common.SOACaller.Builder
{
    /// <summary>
    /// A downloaded reply: the bytes as received, the server's content type and the decoded file
    /// name (empty when the server sent none). A failed download has no bytes.
    /// </summary>
    public class DownloadResult
    {
        public DownloadResult(string contentType, byte[] data, string fileName)
        {
            ContentType = contentType;
            Bytes = data;
            FileName = fileName;
        }

        public string ContentType { get; private set; }

        public byte[] Bytes { get; private set; }

        public string FileName { get; private set; }

        /// <summary>
        /// True when the download failed (no reply was read).
        /// </summary>
        public bool HasError
        {
            get { return Bytes == null; }
        }

        /// <summary>
        /// True for a file; false when the server answered with JSON or text (a message instead
        /// of the file).
        /// </summary>
        public bool IsBinary
        {
            get
            {
                var type = (ContentType ?? string.Empty).ToLowerInvariant();
                return !(type.Contains("json") || type.StartsWith("text/"));
            }
        }

        /// <summary>
        /// The reply read as UTF-8 JSON; default(T) when it is no such JSON.
        /// </summary>
        public T GetObj<T>()
        {
            return JsonConvertHelper.DeserializeObject<T>(HttpHelper.Encoding.GetString(Bytes));
        }
    }
}
