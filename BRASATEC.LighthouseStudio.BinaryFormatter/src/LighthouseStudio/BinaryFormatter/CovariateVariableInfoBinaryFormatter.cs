// ReSharper disable CheckNamespace

namespace BRASATEC.LighthouseStudio.BinaryFormatter
// ReSharper restore CheckNamespace
{
	/// <summary>
	/// Describes one covariate for XML output inside AlphaMatrixInfo's Covariates array;
	/// XmlSerializer uses the parameterless constructor.
	/// </summary>
	public class CovariateVariableInfoBinaryFormatter
	{
		public bool Include { get; set; }
		public string Label { get; set; }
		public CovariateTypeBinaryFormatter Type { get; set; }
		public int NumCategories { get; set; }

		public CovariateVariableInfoBinaryFormatter() { }
		/// <summary>
		/// Each argument maps directly onto one property, with no validation, so any int count is
		/// accepted.
		/// </summary>
		public CovariateVariableInfoBinaryFormatter(bool include, string label, CovariateTypeBinaryFormatter covariateType, int categoryCount)
		{
			Include = include;
			Label = label;
			Type = covariateType;
			NumCategories = categoryCount;
		}
	}
}
