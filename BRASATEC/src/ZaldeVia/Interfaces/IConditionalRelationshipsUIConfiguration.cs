namespace BRASATEC.ZaldeVia.Interfaces
{
	/// <summary>
	/// Provides configuration values to the Conditional Relationship UI objects
	/// </summary>
	public interface IConditionalRelationshipsUIConfiguration
	{
		/// <summary>
		/// Help topic plus whether to warn that editing a relationship makes collected data
		/// invalid.
		/// </summary>
		string HelpId { get; }
		bool WarnCondRelInvalidateData { get; }
	}
}
