/*
 * Three numbering methods with explicit values starting at 3, so the enum's default value 0
 * matches no member.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Classes
{
	public enum RespondentNumberingMethod
	{
		[Description("Internal Interview Numbers")]
		Internal = 3,

		[Description("Sequentially Assigned Numbers")]
		Sequential = 4,

		[Description("Other")]
		Other = 5
	}
}
