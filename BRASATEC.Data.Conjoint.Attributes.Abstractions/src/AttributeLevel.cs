namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Attribute level
	/// </summary>
	public class AttributeLevel
	{
		/// <summary>
		/// Attribute level label
		/// </summary>
		public string Label { get; set; }
		/// <summary>
		/// Attribute level value
		/// </summary>
		public double Value { get; set; }
		/// <summary>
		/// Initializes a new instance of the AttributeLevel class.
		/// </summary>
		public AttributeLevel()
		{}

		/// <summary>
		/// Initializes a new instance of the AttributeLevel class.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="value"></param>
		public AttributeLevel(string label, double value)
		{
			Label = label;
			Value = value;
		}

		/// <summary>
		/// Returns a copy of the AttributeLevel object.
		/// </summary>
		/// <returns></returns>
		public AttributeLevel Clone()
		{
			return new AttributeLevel(Label, Value);
		}

		public override bool Equals(object obj)
		{
			var o = obj as AttributeLevel;
			// Both label and value must match. The label comparison is ordinal and case-sensitive.
			return o != null && Label == o.Label && Value == o.Value;
		}

		public override int GetHashCode()
		{
			// A null label contributes 0, so the hash is 47 + 23 times the value's hash.
			return 47 + 17 * (Label?.GetHashCode() ?? 0) + 23 * Value.GetHashCode();
		}
	}
}
