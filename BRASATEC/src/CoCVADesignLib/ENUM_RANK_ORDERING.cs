using System;
using System.Runtime.InteropServices;

namespace CoCVADesignLib
{
	/// <summary>
	/// Type information for the enumeration 'ENUM_RANK_ORDERING'
	/// </summary>
	[TypeIdentifier("CBC00500-5205-11D1-A694-444553540000", "CoCVADesignLib.ENUM_RANK_ORDERING")]
	public enum ENUM_RANK_ORDERING
	{
	  /// <summary>
	  /// Same numbering as the build library's rank ordering, but a distinct interop type, so a
	  /// cast is needed between them.
	  /// </summary>
	  RO_NONE = 0,
	  RO_WORST_TO_BEST = 1,
	  RO_BEST_TO_WORST = 2,
	}
}
