/*
 * Pair of int fields Att and Lev; as a mutable struct it is copied on assignment.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	internal struct SAttLev
	{
		public int Att;

		public int Lev;
	}
}
