namespace Quabevo.Core.Common.SOACaller.Builder
{
    /// <summary>
    /// A downloaded reply: the bytes as received, the server's content type and the decoded file
    /// name (empty when the server sent none).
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
    }
}
