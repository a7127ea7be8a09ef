/*
 * Holds defaults and minimum and maximum bounds for key driver settings such as bootstrap sampling
 * and the random seed, as compile-time constants.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	internal static class KeyDriverLimits
	{
		public const bool RunIndividualModelsInStack_Default = true;

		public const bool UseBootstrapSampling_Default = false;

		/// <summary>
		/// The default of 300 lies inside the 30 to 1000000 range, just as the seed default of 1
		/// lies inside 0 to 10000.
		/// </summary>
		public const int BootstrapSamples_Default = 300;
		public const int BootstrapSamples_Min = 30;
		public const int BootstrapSamples_Max = 1000000;

		public const int RandomSeed_Default = 1;
		public const int RandomSeed_Min = 0;
		public const int RandomSeed_Max = 10000;

		public const bool ReportCorrelations_Default = true;
		public const bool ReportEigens_Default = false;
	}
}
