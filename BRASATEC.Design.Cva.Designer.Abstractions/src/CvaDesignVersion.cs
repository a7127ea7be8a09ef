using System.Linq;
using BRASATEC.Data.Conjoint.Design;

namespace BRASATEC.Design.Cva.Designer.Abstractions
{
	/// <summary>
	/// One version of a CVA design: its tasks and the D-efficiency the designer computed for them.
	/// </summary>
	public class CvaDesignVersion : ConjointDesignVersion
	{
		/// <summary>
		/// NaN until computed; the test design computes it for a version read back without it.
		/// </summary>
		public double Efficiency { get; set; } = double.NaN;

		/// <summary>
		/// A copy whose tasks are copies too, so changing a level in it leaves this version as is.
		/// </summary>
		public CvaDesignVersion Clone()
		{
			var clone = new CvaDesignVersion { Version = Version, Efficiency = Efficiency };
			clone.AddRange(this.Select(t => t.Clone()));
			return clone;
		}
	}
}
