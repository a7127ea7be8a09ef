using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Conjoint.Attributes.Core.Extensions
{
	public static class AttributeExtensions
	{
		/// <summary>
		/// Determines if attribute levels values have been initialized to something other than 0.
		/// </summary>
		/// <param name="att"></param>
		/// <returns></returns>
		public static bool AreLevelValuesInitialized(this Attribute att)
		{
			// no level, just return true
			if (att.Count == 0)
			{
				return true;
			}

			// True if any level is nonzero, so an attribute whose levels are all 0 counts as
			// uninitialized.
			return att.Any(level => level.Value != 0);
		}

		/// <summary>
		/// Determines if attribute level values are the deafults i.e. 1 - # of levels
		/// </summary>
		/// <param name="att"></param>
		/// <returns></returns>
		public static bool AreLevelValuesDefaults(this Attribute att)
		{
			// no level, just return false
			if (att.Count == 0)
			{
				return false;
			}

			for (var i = 0; i < att.Count; i++)
			{
				// Defaults are the values 1, 2, ... in level order, as AttributeTable assigns them
				// when no level values are given.
				if (att[i].Value != (i + 1))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets all of the level labels.
		/// </summary>
		/// <returns></returns>
		public static IList<string> GetLevelLabels(this Attribute att)
		{
			return att.Select(l => l.Label).ToArray();
		}

		/// <summary>
		/// Gets all of the level values.
		/// </summary>
		/// <param name="att"></param>
		/// <param name="center"></param>
		/// <returns></returns>
		public static IList<double> GetLevelValues(this Attribute att, bool center = false)
		{
			if (center)
			{
				// Average throws InvalidOperationException on an attribute with no levels.
				var avg = att.Select(l => l.Value).Average();
				return att.Select(l => l.Value - avg).ToArray();
			}

			return att.Select(l => l.Value).ToArray();
		}

		/// <summary>
		/// Gets the value of an attribute's level.  Utility function.
		/// </summary>
		/// <param name="att"></param>
		/// <param name="lev"></param>
		/// <param name="center"></param>
		/// <returns></returns>
		public static double GetLevelValue(this Attribute att, int lev, bool center = true)
		{
			// Unlike GetLevelValues, this centers by default, e.g. levels 1, 2, 3 give -1 for
			// level 0.
			if (center)
			{
				return att[lev].Value - att.Select(l => l.Value).Average();
			}

			return att[lev].Value;
		}
	}
}
