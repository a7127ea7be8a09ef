/*
 * Helpers for the legacy designer: row copy, swap and resize on rectangular double arrays, and
 * order-insensitive comparison of tasks and design versions. Also a random permutation from a
 * uniform sampler, and comparisons with a 1e-10 tolerance that the design search uses to ignore
 * negligible efficiency changes.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cva.Designer.Legacy;

internal static class Extensions
{
    public static void PasteRow(this double[] source, int destinationRow, double[,] destination)
    {
        for (var j = 0; j < source.Length; j++)
        {
            destination[destinationRow, j] = source[j];
        }
    }

    public static void SwapRows(this double[,] matrix, int row1, int row2)
    {
        for (var column = 0; column < matrix.ColumnCount(); column++)
        {
            (matrix[row1, column], matrix[row2, column]) = (matrix[row2, column], matrix[row1, column]);
        }
    }

    /// <summary>
    /// Returns a new array with newRows rows: extra rows are cut off and added rows are all zero.
    /// </summary>
    public static double[,] ResizeRows(this double[,] original, int newRows)
    {
        var rowCount = original.RowCount();
        var columnCount = original.ColumnCount();

        var output = new double[newRows, columnCount];

        for (var i = 0; i < Math.Min(rowCount, newRows); i++)
        {
            for (var j = 0; j < columnCount; j++)
            {
                output[i, j] = original[i, j];
            }
        }

        return output;
    }

    /// <summary>
    /// Sets every cell of every concept to -1, outside the 0-based level range used elsewhere.
    /// </summary>
    public static void InitializeTask(this ConjointTask task)
    {
        for (var i = 0; i < task.ConceptCount; i++)
        {
            for (var j = 0; j < task.AttributeCount; j++)
            {
                task.Concepts[i][j] = -1;
            }
        }
    }

    /// <summary>
    /// True when each concept of task equals some concept of other, in any order. Matching is not
    /// one-to-one, so {A, A} against {A, B} is true while {A, B} against {A, A} is false.
    /// </summary>
    public static bool IsTaskEquivalent(this ConjointTask task, ConjointTask other)
    {
        if (task.ConceptCount != other.ConceptCount)
        {
            return false;
        }

        if (task.AttributeCount != other.AttributeCount)
        {
            return false;
        }

        for (var i = 0; i < task.ConceptCount; i++)
        {
            var match = false;

            for (var j = 0; j < other.ConceptCount; j++)
            {
                if (task.Concepts[i].SequenceEqual(other.Concepts[j]))
                {
                    match = true;

                    break;
                }
            }

            if (!match)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same test one level up: each task of version must be equivalent to some task of other.
    /// </summary>
    public static bool IsDesignEquivalent(this ConjointDesignVersion version, ConjointDesignVersion other)
    {
        if (version.TaskCount != other.TaskCount)
        {
            return false;
        }

        for (var i = 0; i < version.TaskCount; i++)
        {
            var match = false;

            for (var j = 0; j < other.TaskCount; j++)
            {
                if (version[i].IsTaskEquivalent(other[j]))
                {
                    match = true;

                    break;
                }
            }

            if (!match)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Gives each index a random key below int.MaxValue and sorts the indexes by key, giving a
    /// random permutation of 0..count-1; count 0 gives an empty array.
    /// </summary>
    public static int[] GenerateRandomOrder(this IUniformDistributionSampler random, int count)
    {
        var result = new int[count];
        var x = new int[count];

        for (var i = 0; i < count; i++)
        {
            result[i] = i;
            x[i] = random.NextInt32(int.MaxValue);
        }

        for (var i = 0; i < count - 1; i++)
        {
            for (var j = i + 1; j < count; j++)
            {
                if (x[i] > x[j])
                {
                    (result[j], result[i]) = (result[i], result[j]);
                    (x[j], x[i]) = (x[i], x[j]);
                }
            }
        }

        return result;
    }

    public static bool CompatibilityGreaterThan(double x, double y)
    {
        return (x - y) > 0.0000000001;
    }

    public static bool CompatibilityLessThan(double x, double y)
    {
        return (y - x) > 0.0000000001;
    }

    /// <summary>
    /// True when x is within 1e-10 of y or below it. With y = 0.5, x = 0.5 + 5e-11 counts as equal,
    /// so CompatibilityGreaterThan would be false for it.
    /// </summary>
    public static bool CompatibilityLessThanOrEqual(double x, double y)
    {
        var dif = Math.Abs(y - x);

        return (dif <= 0.0000000001) || (y > x);
    }
}
