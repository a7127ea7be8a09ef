/*
 * Pairs a product limit count with a bool saying whether the limit is used; a new instance holds
 * false and 0.
 */
namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    public class ShareOfPreferenceSettingsBinaryFormatter
    {
        public bool UseProductLimit { get; set; }
        public int ProductLimit { get; set; }
    }
}
