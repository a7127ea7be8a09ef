using System.IO.MemoryMappedFiles;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// An object that writes itself to, and reads itself from, a memory-mapped view.
    /// </summary>
    public interface IMemoryMappedFileSerialization
    {
        int GetSerializedSize(bool includeid);

        void Serialize(MemoryMappedViewAccessor va, bool includeid);

        /// <summary>
        /// Returns the number of bytes read.
        /// </summary>
        long Deserialize(MemoryMappedViewAccessor va, bool includeid);
    }
}
