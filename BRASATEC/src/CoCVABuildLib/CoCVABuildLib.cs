using System;
using System.Runtime.InteropServices;

namespace CoCVABuildLib
{
	/// <summary>
	/// Type information for the enumeration 'ENUM_CVA_RESPONSE_CODING'
	/// </summary>
	[TypeIdentifier("CBC00510-5205-11D1-A694-444553540000", "CoCVABuildLib.ENUM_CVA_RESPONSE_CODING")]
	public enum ENUM_CVA_RESPONSE_CODING
	{
	  /// <summary>
	  /// Values cross the COM boundary as integers, so they must match the native library's
	  /// numbering exactly; renumbering breaks coding silently.
	  /// </summary>
	  CRC_NONE = 0,
	  CRC_ZERO_CENTER = 1,
	  CRC_LOGIT = 2,
	}

	/// <summary>
	/// Type information for the enumeration 'ENUM_ENGINE_SIGNATURE'
	/// </summary>
	[TypeIdentifier("CBC00510-5205-11D1-A694-444553540000", "CoCVABuildLib.ENUM_ENGINE_SIGNATURE")]
	public enum ENUM_ENGINE_SIGNATURE
	{
	  /// <summary>
	  /// Signatures are fixed 32-bit values returned by the native engines; they are compared as
	  /// stored, so never change or reorder them.
	  /// </summary>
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
	  ENGINE_INFO_MBCHB = -1330597712,
	}

	/// <summary>
	/// Type information for the enumeration 'ENUM_RANK_ORDERING'
	/// </summary>
	[TypeIdentifier("CBC00510-5205-11D1-A694-444553540000", "CoCVABuildLib.ENUM_RANK_ORDERING")]
	public enum ENUM_RANK_ORDERING
	{
	  RO_NONE = 0,
	  RO_WORST_TO_BEST = 1,
	  RO_BEST_TO_WORST = 2,
	}

	/// <summary>
	/// Type information for the enumeration 'ENUM_VARIABLE_CODING'
	/// </summary>
	[TypeIdentifier("CBC00510-5205-11D1-A694-444553540000", "CoCVABuildLib.ENUM_VARIABLE_CODING")]
	public enum ENUM_VARIABLE_CODING
	{
	  /// <summary>
	  /// Effects coding is zero, so an unset or default field means effects coding rather than
	  /// none.
	  /// </summary>
	  VC_EFFECTS = 0,
	  VC_DUMMY = 1,
	  VC_NONE = 2,
	  VC_DUMMY_FULL = 3,
	}
}
