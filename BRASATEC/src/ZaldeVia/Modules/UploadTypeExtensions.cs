/*
 * Treats exactly two upload types as remote; every other value returns false.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class UploadTypeExtensions
    {
        public static bool IsRemoteUpload(this UploadType uploadType)
            => uploadType == UploadType.RemoteWeb || uploadType == UploadType.SawtoothHosting;
    }
}
