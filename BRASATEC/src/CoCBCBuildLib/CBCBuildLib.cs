/*
 * Mirrors enumerations from a COM type library so that managed code can pass them across interop
 * and receive them back. TypeIdentifier ties each enum to its library by identifier and name. The
 * COM side sees the explicit numeric values, not the declaration order.
 */
namespace CoCBCBuildLib {
	using System.Runtime.CompilerServices;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	
	[TypeIdentifier("cbc00900-5205-11d1-a694-444553540000", "CoCBCBuildLib.ENUM_VARIABLE_CODING")]
	public enum ENUM_VARIABLE_CODING {
		
		VC_EFFECTS = 0,
		
		VC_DUMMY = 1,
		
		VC_NONE = 2,
		
		VC_DUMMY_FULL = 3,
	}
	
	[TypeIdentifier("cbc00900-5205-11d1-a694-444553540000", "CoCBCBuildLib.ENUM_RANK_ORDERING")]
	public enum ENUM_RANK_ORDERING {
		
		RO_NONE = 0,
		
		RO_WORST_TO_BEST = 1,
		
		RO_BEST_TO_WORST = 2,
	}
	
	/// <summary>
	/// Has the same members and values as CoCBCDesign2Lib.ENUM_NONE_OPTION but is a separate type,
	/// so moving a value between the two needs an explicit cast.
	/// </summary>
	[TypeIdentifier("cbc00900-5205-11d1-a694-444553540000", "CoCBCBuildLib.ENUM_NONE_OPTION")]
	public enum ENUM_NONE_OPTION {
		
		NO_NOT_PRESENT = 0,
		
		NO_PRESENT = 1,
		
		NO_DUAL_RESPONSE_PRESENT = 2,
	}
	
	[TypeIdentifier("cbc00900-5205-11d1-a694-444553540000", "CoCBCBuildLib.ENUM_ENGINE_SIGNATURE")]
	public enum ENUM_ENGINE_SIGNATURE {
		
		ENGINE_INFO_LOGIT = -522133280,
		
		ENGINE_INFO_CBCHB = -505290271,
		
		ENGINE_INFO_LCLASS = -488447262,
		
		ENGINE_INFO_ICE = -471604253,
		
		ENGINE_INFO_BEST_WORST = -454761244,
		
		ENGINE_INFO_ACAOLS = -252645136,
		
		ENGINE_INFO_ACAHB = -235802127,
		
		ENGINE_INFO_CVAOLS = -791621424,
		
		ENGINE_INFO_CVAMONOREG = -774778415,
		
		ENGINE_INFO_CVAHB = -757935406,
		
		ENGINE_INFO_ACBCHB = -1061109568,
		
		ENGINE_INFO_ACBCMONOREG = -1044266559,
		
		ENGINE_INFO_ACBCLOGIT = -1027423550,
		
		ENGINE_INFO_ACBCLCLASS = -1010580541,
	}
	
	[TypeIdentifier("cbc00900-5205-11d1-a694-444553540000", "CoCBCBuildLib.ENUM_CODING_METHOD")]
	public enum ENUM_CODING_METHOD {
		
		CM_PART_WORTH = 0,
		
		CM_LINEAR = 1,
		
		CM_USER_SPECIFY = 2,
		
		CM_LOG_LINEAR = 4,
		
		CM_PIECEWISE = 5,
		
		/// <summary>
		/// Declared last but valued 3, which places it between CM_USER_SPECIFY and CM_LOG_LINEAR;
		/// adding members must leave these explicit numbers unchanged.
		/// </summary>
		CM_EXCLUDED = 3,
	}
	
	[TypeIdentifier("cbc00900-5205-11d1-a694-444553540000", "CoCBCBuildLib.ENUM_DUAL_NONE_RESPONSE")]
	public enum ENUM_DUAL_NONE_RESPONSE {
		
		DNR_MISSING = 0,
		
		DNR_WOULD_NOT_BUY = 1,
		
		DNR_WOULD_BUY = 2,
	}
}
