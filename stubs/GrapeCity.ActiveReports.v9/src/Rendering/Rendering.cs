// Stand-in for ActiveReports 9 rendering plumbing (GrapeCity.ActiveReports.Extensibility.Rendering, .Rendering.IO): where rendered output would go.
using System.IO;

namespace GrapeCity.ActiveReports.Extensibility.Rendering
{
    public interface IRenderingExtension
    {
    }
}

namespace GrapeCity.ActiveReports.Extensibility.Rendering.IO
{
    public abstract class StreamProvider
    {
    }
}

namespace GrapeCity.ActiveReports.Rendering.IO
{
    using GrapeCity.ActiveReports.Extensibility.Rendering.IO;

    /// <summary>Output into files named after primaryFileName in a folder.</summary>
    public class FileStreamProvider : StreamProvider
    {
        public FileStreamProvider(DirectoryInfo destinationDirectory, string primaryFileName)
        {
        }
    }

    /// <summary>Output kept in memory.</summary>
    public class MemoryStreamProvider : StreamProvider
    {
    }
}
