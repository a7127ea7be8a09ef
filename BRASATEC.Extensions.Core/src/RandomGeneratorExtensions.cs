using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Extensions to support random number generator functions.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class RandomGeneratorExtensions
    {
        /// <summary>
        /// Generates a completely random number sequence using the Fisher-Yates Algorithm.
        /// </summary>
        /// <param name="rand">Random number generator.</param>
        /// <param name="count">Elements count.</param>
        /// <returns>Enumerable of randomly sorted values.</returns>
        public static IEnumerable<int> GenerateFisherYatesRandomSequence(this Random rand, int count)
        {
            // This is a permutation of 0 to count-1, so every value appears exactly once. A count
            // of 0 gives an empty result.
            int[] elements = Enumerable.Range(0, count).ToArray();
            for (int i = elements.Length - 1; i > 0; i--)
            {
                // Next(i + 1) picks from 0 to i inclusive. Keeping i itself as a choice is needed
                // for every order to be equally likely.
                int val = rand.Next(i + 1);
                if (i != val)
                {
                    int tmp = elements[i];
                    elements[i] = elements[val];
                    elements[val] = tmp;
                }
            }
            return elements;
        }

        /// <summary>
        /// A generator of randomized without replacement numbers.
        /// </summary>
        /// <param name="rand">Random number generator.</param>
        /// <param name="maxExclusive">Element maximum count exclusive.</param>
        /// <param name="sampleSize">Sample count.</param>
        /// <returns>Enumerable sample.</returns>
        public static IEnumerable<int> SampleWithoutReplacement(this Random rand, int maxExclusive, int sampleSize)
        {
            // This check stops the loop below from running forever, because there are only
            // maxExclusive distinct values.
            if (sampleSize > maxExclusive)
                throw new ArgumentOutOfRangeException(nameof(sampleSize), "Sample size cannot exceed max size.");
            HashSet<int> sample = new HashSet<int>();
            // Duplicate draws are thrown away by the set, so the loop can take many draws when
            // sampleSize is close to maxExclusive.
            while (sample.Count < sampleSize)
            {
                int val = rand.Next(maxExclusive);
                sample.Add(val);
            }
            // The result comes back as a HashSet, and its enumeration order is not the draw order.
            return sample;
        }
   
    }
}
