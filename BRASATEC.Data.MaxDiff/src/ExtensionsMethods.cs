/*
 * Array and list helpers for the designer: filling, clearing and index-filling arrays, population
 * standard deviations over flat, jagged and square count arrays, and in-place shuffling and
 * swapping driven by an IUniformDistributionSampler.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;

namespace BRASATEC.Data.MaxDiff {
    internal static class ExtensionsMethods {
        public static void Fill(this Array array, object value) {
            for (int i = 0; i < array.Length; i++) {
                array.SetValue(value, i);
            }
        }
        public static void Fill2D(this int[][] array, int value) {
            foreach (var array1 in array) {
                for (int i = 0; i < array1.Length; i++) {
                    array1[i] = value;
                }
            }
        }
        /// <summary>
        /// Population standard deviation, dividing by the length. Enumerable.Average throws on an
        /// empty array.
        /// </summary>
        public static double StdDev(this int[] array) {
            var dMean = array.Average();
            return Math.Sqrt(array.Select(val => (val - dMean) * (val - dMean)).Sum() / array.Length);
        }
        public static double StdDev2D(this int[][] array) {
            double dMean = 0;
            double dStdDev = 0;
            foreach (var array1 in array) {
                foreach (var array2 in array1) {
                    dMean += array2;
                    dStdDev += array2 * array2;
                }
            }
            // The total counts every element, so rows may differ in length.
            int total = array.Sum(a => a.Length);
            return Math.Sqrt((dStdDev - dMean * dMean / total) / total);
        }
        /// <summary>
        /// Uses only the strictly lower triangle, skipping the diagonal, so a symmetric count
        /// matrix contributes each pair once. Example: a 3×3 matrix uses cells (1,0), (2,0) and
        /// (2,1), so iCount is 3. A 1×1 matrix gives iCount 0.
        /// </summary>
        public static double StdDevMatrix(this int[][] matrix) {
            double dMean = 0;
            double dStdDev = 0;
            int iCount = (matrix.Length * (matrix.Length - 1)) >> 1;
            for (int i = 1; i < matrix.Length; i++) {
                for (int j = 0; j < i; j++) {
                    dMean += matrix[i][j];
                    dStdDev += matrix[i][j] * matrix[i][j];
                }
            }
            return Math.Sqrt((dStdDev - dMean * dMean / iCount) / iCount);
        }
        public static void Range(this Array array) {
            for (int i = 0; i < array.Length; i++) {
                array.SetValue(i, i);
            }
        }
        public static void Clear(this Array array) {
            Array.Clear(array, 0, array.Length);
        }
        public static void Clear2D(this int[][] array) {
            Array.ForEach(array, (a) =>
            {
                Array.Clear(a, 0, a.Length);
            });
        }
        /// <summary>
        /// Walks from the last index down to 1, swapping each position with the index returned by
        /// r.NextInt32(i). Without a sampler, a new MTUniformGenerator is made on each call.
        /// </summary>
        public static void Shuffle(this Array array, IUniformDistributionSampler r = null) {
            r = r ?? new MTUniformGenerator();
            for (int i = array.Length - 1; i >= 1; i--) {
                array.Swap(i, r.NextInt32(i));
            }
        }
        /// <summary>
        /// Goes through GetValue and SetValue, so it works on any one-dimensional Array at the cost
        /// of boxing. Equal indices return early.
        /// </summary>
        public static void Swap(this Array array, int index1, int index2) {
            if (index1 == index2) {
                return;
            }
            var temp = array.GetValue(index2);
            array.SetValue(array.GetValue(index1), index2);
            array.SetValue(temp, index1);
        }
        public static void Shuffle<T>(this List<T> lst, IUniformDistributionSampler r = null) {
            r = r ?? new MTUniformGenerator();
            for (var i = lst.Count - 1; i >= 1; i--) {
                lst.Swap(i, r.NextInt32(i));
            }
        }
        public static void Swap<T>(this List<T> lst, int index1, int index2) {
            if (index1 == index2) {
                return;
            }
            var temp = lst[index2];
            lst[index2] = lst[index1];
            lst[index1] = temp;
        }
    }
}
