namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// HTTP verb of a request. GET and POST are the older spellings of Get and Post and carry the
    /// same values.
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post,
        Put,
        Delete,
        GET = Get,
        POST = Post
    }
}
