/*
 * Copy of CoCBCBuildLib's coding-method enum with identical values but its own type identifier, so
 * the two are distinct types; CM_EXCLUDED is 3 although it is declared last.
 */
namespace CoCVABuildLib {
	using System.Runtime.CompilerServices;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	
	[TypeIdentifier("CBC00510-5205-11D1-A694-444553540000", "CoCVABuildLib.ENUM_CODING_METHOD")]
	public enum ENUM_CODING_METHOD {
		
		CM_PART_WORTH = 0,
		
		CM_LINEAR = 1,
		
		CM_USER_SPECIFY = 2,
		
		CM_LOG_LINEAR = 4,
		
		CM_PIECEWISE = 5,
		
		CM_EXCLUDED = 3,
	}
}
