using System;
using System.IO.MemoryMappedFiles;

namespace BRASATEC.Shared.SpecializedCollections {
  /// <summary>
  /// This interface can be implemented by SpecializedCollections in order to provide serialization of a data structure.
  /// </summary>
  public interface ISupportMemoryMappedFileSerialization {
    // Requests the size of this data structure
    Int64 GetSerializedSize();
    // This function will serialize the object to the BinaryWriter.
    void Serialize(System.IO.BinaryWriter writer);
    // Returns the number of bytes read during deserialization.
    Int64 Deserialize(MemoryMappedViewAccessor va);
  }
}
