/*
 * Enumerates four missing-item reason sources, numbered 0 to 3, each with a short Description
 * attribute label.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Classes
{
	public enum MaxDiffMissingItemReasonSource
	{
		[Description( "Random" )]
		MissingAtRandom = 0,

		[Description( "Inferior" )]
		MissingInferior = 1,

		[Description( "Unavailable" )]
		MissingUnavailable = 2,

		[Description( "Custom" )]
		CustomOrFromVariable = 3
	}

}
