/*
 * Mutable pair of a status text and a numeric value, both set through properties.
 */
namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class FtpProgress
    {
        public FtpProgress()
        {
        }

        public string Status { get; set; }

        public double Value { get; set; }
    }
}
