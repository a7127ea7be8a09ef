using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    // Contains extension methods for the Prohibition object
    internal static class ProhibitionExtensions
    {
        /// <summary>Adds the specified attribute.</summary>
        /// <param name="prohibition">The prohibition.</param>
        /// <param name="att">The att.</param>
        /// <param name="lev">The lev.</param>
        public static void Add(this Prohibition prohibition, int att, int lev)
        {
            prohibition.Add((att, lev));
        }

        /// <summary>Gets the attribute level pair.</summary>
        /// <param name="prohibition">The prohibition.</param>
        /// <param name="idx">The index.</param>
        /// <param name="att">The att.</param>
        /// <param name="lev">The lev.</param>
        public static void GetAttributeLevelPair(this Prohibition prohibition, int idx, out int att, out int lev)
        {
            att = prohibition[idx].Attribute;
            lev = prohibition[idx].Level;
        }

        /// <summary>Gets the used attributes.</summary>
        /// <param name="prohibition">The prohibition.</param>
        /// <returns>Returns an array of integers</returns>
        public static int[] GetUsedAttributes(this Prohibition prohibition)
        {
            // Each attribute is listed once, ascending, however many concepts mention it.
            return prohibition.Select(a => a.Attribute)
                              .Distinct()
                              .OrderBy(x => x)
                              .ToArray();
        }

        /// <summary>Determines whether the prohibition is a pair.</summary>
        /// <param name="prohibition">The prohibition.</param>
        /// <returns>
        ///   <c>true</c> if the prohibition is a pair; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPair(this Prohibition prohibition) => prohibition.AttributeCount == 2 && prohibition.ConceptCount == 1;

        /// <summary>Determines whether the prohibition is a pairwise match.</summary>
        /// <param name="prohibition">The prohibition.</param>
        /// <param name="att1">The att1.</param>
        /// <param name="att2">The att2.</param>
        /// <returns>
        ///   <c>true</c> if is a pairwise match; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPairwiseMatch(this Prohibition prohibition, int att1, int att2)
        {
            // Attribute order does not matter. A pair matches (att1, att2) either way round.
            if (prohibition.IsPair())
            {
                if (prohibition[0].Attribute == att1 && prohibition[1].Attribute == att2)
                {
                    return true;
                }

                if (prohibition[0].Attribute == att2 && prohibition[1].Attribute == att1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Returns the attribute and level numbers of the Prohibition.</summary>
        /// <param name="prohibition"></param>
        /// <returns>Returns a flat array of ints.</returns>
        public static int[] ToFlatArray(this Prohibition prohibition)
        {
            var retVal = new List<int>();
            // The output alternates attribute and level. For example, (0,2),(3,1) gives [0,2,3,1].
            foreach ((int att, int lev) in prohibition)
            {
                retVal.Add(att);
                retVal.Add(lev);
            }

            return retVal.ToArray();
        }
    }
}
