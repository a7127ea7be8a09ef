namespace BRASATEC.ZaldeVia.Interfaces
{
	/// <summary>
	/// Provides configuration values to the Attribute UI objects used in analyses
	/// </summary>
	public interface IAttributesUIConfiguration
	{
		/// <summary>
		/// Help topics for the attribute and level edit dialogs.
		/// </summary>
		string HelpIdEditAttribute { get; }
		string HelpIdEditLevel { get; }
	}
}
