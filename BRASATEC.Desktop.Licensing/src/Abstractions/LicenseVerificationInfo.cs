/*
 * The result of License.Verify; IsError marks a thrown exception, and Error holds that exception's
 * message.
 */
namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public class LicenseVerificationInfo
    {
        public string Error { get; set; }
        public bool IsError { get; set; }
        public bool IsValid { get; set; }
    }
}
