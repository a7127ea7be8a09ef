/*
 * Holds plain get/set settings with no logic: an iteration count, an attribute error multiplier
 * and a product error multiplier, each beside a bool that turns automatic computation or
 * application on or off.
 */
namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    public class RandomizedFirstChoiceSettingsBinaryFormatter
    {
        public bool AutoComputeIterations { get; set; }
        public int IterationsPerRespondent { get; set; }

        public bool AutoCalibrateAttributeError { get; set; }
        public double AttributeErrorMultiplier { get; set; }
        public int[] AttributesUsingCorrelatedError { get; set; }

        public bool ApplyProductError { get; set; }
        public double ProductErrorMultiplier { get; set; }
    }
}
