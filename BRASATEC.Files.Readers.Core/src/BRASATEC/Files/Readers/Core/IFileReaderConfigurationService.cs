using System.IO;

namespace BRASATEC.Files.Readers.Core
{
    /// <summary>
    /// Callers own the stream; the reader it returns is theirs to dispose.
    /// </summary>
    public interface IFileReaderConfigurationService
    {
        /// <summary>Returns a <see cref="StreamReader"/> with a configured buffer size.</summary>        
        StreamReader CreateStreamReader(Stream stream);
    }
}
