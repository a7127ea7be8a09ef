/*
 * The request body posted to the licenses endpoint, naming the product and the device.
 */
namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public class LicenseRequest
    {
        public string ProductName { get; set; }

        public string DeviceId { get; set; }
    }
}
