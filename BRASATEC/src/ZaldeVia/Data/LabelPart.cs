/*
 * Holds a label string together with a minimum length and a priority; Clone returns a new instance
 * with the same three values.
 */
namespace BRASATEC.ZaldeVia.Data
{
	public class LabelPart
	{
		//Constructors
		public LabelPart(string label, int minLength, int priority)
		{
			Label = label;
			MinLength = minLength;
			Priority = priority;
		}

		//Properties
		public string Label { get; set; }

		public int MinLength { get; set; }

		public int Priority { get; set; }

		//Methods
		public LabelPart Clone()
		{
			return new LabelPart(Label, MinLength, Priority);
		}
	}
}
