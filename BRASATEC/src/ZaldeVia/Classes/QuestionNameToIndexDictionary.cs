namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// A dictionary for mapping question names to their index.
	/// Stores name -> index for constant-time lookups. Case-insensitive matching.
	/// </summary>
	public class QuestionNameToIndexDictionary : System.Collections.Generic.Dictionary<string, int>
	{
		/// <summary>
		/// Initializes a new instance using case-insensitive equality comparison
		/// (names are case-insensitive for lookup).
		/// </summary>
		public QuestionNameToIndexDictionary()
			: base(System.StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>
		/// Gets or sets the index for the specified question name.
		/// Returns -1 if the name is not found.
		/// </summary>
		public new int this[string key]
		{
			get
			{
				int index;
				// Hiding with new only applies through this type; a reference typed as
				// Dictionary<string, int> still throws on unknown names. A null key still throws
				// from TryGetValue.
				return this.TryGetValue(key, out index) ? index : -1;
			}
			set
			{
				// Adds a new name or overwrites an existing one, matched ignoring case.
				base[key] = value;
			}
		}
	}
}
