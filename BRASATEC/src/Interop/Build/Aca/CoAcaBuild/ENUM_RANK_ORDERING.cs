/*
 * Embedded interop copy of a COM enum; its implicit values 0, 1 and 2 are what cross to native
 * code.
 */
using System.Runtime.InteropServices;

namespace Interop.Build.Aca.CoAcaBuild
{
	[TypeIdentifier("CBC01200-5205-11D1-A694-444553540000", "Interop.Build.Aca.CoAcaBuild.ENUM_RANK_ORDERING")]
	public enum ENUM_RANK_ORDERING
	{
		RO_NONE,
		RO_WORST_TO_BEST,
		RO_BEST_TO_WORST
	}
}
