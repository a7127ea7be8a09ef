/*
 * Embedded interop copy of a COM enum; NO_NOT_PRESENT is 0, the default, and the other two follow
 * as 1 and 2.
 */
using System.Runtime.InteropServices;

namespace Interop.Design.Cbc.CoCbcDesign2
{
	[TypeIdentifier("CBC00600-5205-11D1-A694-444553540000", "Interop.Design.Cbc.CoCbcDesign2.ENUM_NONE_OPTION")]
	public enum ENUM_NONE_OPTION
	{
		NO_NOT_PRESENT,
		NO_PRESENT,
		NO_DUAL_RESPONSE_PRESENT
	}
}
