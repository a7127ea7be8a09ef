namespace BRASATEC.Shared.Serialization.Binary
{
    /// <summary>
    /// A store of binary blobs, each found by a key made of several parts.
    /// </summary>
    public interface ISerializeBinaryInfo
    {
        bool ContainsData(params string[] keys);

        void RemoveData(params string[] keys);

        byte[] GetData(params string[] keys);

        void SetData(byte[] data, params string[] keys);
    }
}
