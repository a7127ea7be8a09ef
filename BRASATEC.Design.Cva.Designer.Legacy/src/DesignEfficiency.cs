/*
 * Scores and searches conjoint designs by D-efficiency. Each task becomes one row of a coded
 * matrix. The row holds an intercept column of 1, then levelCount - 1 columns per attribute. For
 * one-concept tasks these columns come from OrthogonalCoding's single table. For two-concept tasks
 * they come from its pairwise table, signed by which concept has the lower level. DecodeOrthogonal
 * reverses this coding. The extension methods work on the coded matrix: ReducePool drops rows
 * using rank-one updates of the determinant and inverse of X'X, and DoSwapsExhaustive trades
 * discarded rows back in. ImproveLevelBalance and BalanceLeftRight adjust the tasks themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy;

/// <summary>
/// The attribute table's level counts fix the column layout for both coding and decoding, so a row
/// decodes correctly only with an instance built from the same table.
/// </summary>
internal class DesignEfficiency
{
    private readonly IAttributeTable _attributeTable;
    private readonly int _variableCount;
    private readonly OrthogonalCoding _codings;

    public DesignEfficiency(IAttributeTable attributeTable)
    {
        _attributeTable = attributeTable;
        // Intercept plus levelCount - 1 columns per attribute; attributes with 3, 4 and 2 levels
        // give 1 + 2 + 3 + 1 = 7.
        _variableCount = 1 + _attributeTable.Select(x => x.Count - 1).Sum();
        _codings = new OrthogonalCoding();
    }

    /// <summary>
    /// The expression reduces to determinant^(1/variableCount) / rowCount, clamped to [0, 1].
    /// Example: determinant 64, 4 rows and 3 variables give 64^(1/3) / 4 = 4 / 4 = 1, and 8 rows
    /// give 0.5.
    /// </summary>
    public static double ComputeEfficiency(double determinant, int rowCount, int variableCount)
    {
        return Math.Max(Math.Min(1 / (rowCount * Math.Pow(1 / determinant, 1 / (double)variableCount)), 1), 0);
    }

    public static double ComputeEfficiency(double[,] x)
    {
        // X'X of the coded matrix; a determinant of zero or below means the columns are not
        // independent, and the design scores 0 before any fractional power is taken.
        var determinant = Analysis.Mathematics.Statistics.LinearAlgebra.Determinant(Analysis.Mathematics.Statistics.LinearAlgebra.Multiply(Analysis.Mathematics.Statistics.LinearAlgebra.Transpose(x), x));

        if (determinant <= 0)
        {
            return 0;
        }

        // Rows are tasks and columns are parameters, matching rowCount and variableCount of the
        // overload above.
        return ComputeEfficiency(determinant, x.RowCount(), x.ColumnCount());
    }

    public double ComputeEfficiency(IList<ConjointTask> tasks)
    {
        return ComputeEfficiency(GetOrthogonalCoding(tasks));
    }

    /// <summary>
    /// tasks is enumerated twice, once by Count() and once by foreach, so it must yield the same
    /// sequence both times; row i is the coding of the i-th task.
    /// </summary>
    public double[,] GetOrthogonalCoding(IEnumerable<ConjointTask> tasks)
    {
        var orthogonalCoding = new double[tasks.Count(), _variableCount];

        var i = 0;

        foreach (var task in tasks)
        {
            var row = CodeTask(task);

            for (var j = 0; j < _variableCount; j++)
            {
                orthogonalCoding[i, j] = row[j];
            }

            i++;
        }

        return orthogonalCoding;
    }

    /// <summary>
    /// taskType alone decides whether each row decodes into one or two concepts. Values are
    /// compared exactly against the coding tables, so the rows must still hold those table values.
    /// </summary>
    public IList<ConjointTask> DecodeOrthogonal(double[,] x, CvaTaskType taskType)
    {
        var tasks = new List<ConjointTask>();

        for (var i = 0; i < x.RowCount(); i++)
        {
            tasks.Add(DecodeTask(x.GetRow(i), taskType));
        }

        return tasks;
    }

    /// <summary>
    /// Returns the position of the unordered pair {level1, level2}, with pairs (j, k), j &lt; k,
    /// listed by j then k. For 4 levels the order is (0,1),(0,2),(0,3),(1,2),(1,3),(2,3), so levels
    /// 3 and 1 give 4. Equal or out-of-range levels match no pair and throw.
    /// </summary>
    private static int PairwiseCodingRow(int levelCount, int level1, int level2)
    {
        var row = 0;

        for (var j = 0; j < levelCount - 1; j++)
        {
            var k = j + 1;

            while (k < levelCount)
            {
                if ((level1 == j && level2 == k) || (level1 == k && level2 == j))
                {
                    return row;
                }

                k++;
                row++;
            }
        }

        throw new Exception("An error occurred that should not have. Somebody really screwed up.");
    }

    /// <summary>
    /// Inverse of PairwiseCodingRow: walks the same pair order and returns the pair at position
    /// row, lower level first, so row 4 with 4 levels gives (1, 3). A row at or beyond levelCount *
    /// (levelCount - 1) / 2 throws.
    /// </summary>
    private static (int level1, int level2) PairwiseCodingLevels(int levelCount, int row)
    {
        var _row = 0;

        for (var j = 0; j < levelCount - 1; j++)
        {
            var k = j + 1;

            while (k < levelCount)
            {
                if (_row == row)
                {
                    return (j, k);
                }

                k++;
                _row++;
            }
        }

        throw new Exception("An error occurred that should not have.  Somebody really screwed up.");
    }

    private double[] CodeTask(ConjointTask task)
    {
        // Force array initialize to zero on all cells
        var orthogonalCoding = new double[_variableCount];

        // Column 0 is the intercept; for pairwise tasks, columns left at 0 encode an attribute
        // shown at the same level in both concepts.
        orthogonalCoding[0] = 1;

        // k is the next column to fill. It must advance by levelCount - 1 per attribute in every
        // branch so that later attributes land in their fixed columns.
        var k = 1;

        if (task.ConceptCount == 1)
        {
            for (var i = 0; i < _attributeTable.Count; i++)
            {
                // The concept's level, converted to an int, selects a row of the single coding
                // table; only its first levelCount - 1 entries are copied.
                var code = _codings.GetSingleCoding(_attributeTable[i].Count).GetRow(Convert.ToInt32(task[0][i]));

                for (var j = 0; j < _attributeTable[i].Count - 1; j++)
                {
                    orthogonalCoding[k] = code[j];

                    k++;
                }
            }
        }
        else
        {
            // Only concepts 0 and 1 are read, so tasks with more concepts are coded from their
            // first two.
            for (var i = 0; i < _attributeTable.Count; i++)
            {
                if (task[0][i] != task[1][i])
                {
                    // Both orders of a pair share one table row, and the sign records the order.
                    // For a 4-level attribute, levels 1 then 3 use row 4 with sign +1, and levels
                    // 3 then 1 use row 4 with sign -1.
                    var code = _codings.GetPairwiseCoding(_attributeTable[i].Count).GetRow(PairwiseCodingRow(_attributeTable[i].Count, Convert.ToInt32(task[0][i]), Convert.ToInt32(task[1][i])));

                    var sign = task[0][i] < task[1][i] ? 1d : -1d;

                    for (var j = 0; j < _attributeTable[i].Count - 1; j++)
                    {
                        orthogonalCoding[k] = code[j] * sign;

                        k++;
                    }
                }
                else
                {
                    // Same level in both concepts: the block stays all zero and k skips past it.
                    k += _attributeTable[i].Count - 1;
                }
            }
        }

        return orthogonalCoding;
    }

    private ConjointTask DecodeTask(double[] codedDesign, CvaTaskType taskType)
    {
        // Starts at 1 to skip the intercept column, which decoding ignores.
        var k = 1;

        ConjointTask task;

        if (taskType == CvaTaskType.SingleConcept)
        {
            task = new ConjointTask(1, _attributeTable.Count);

            for (var i = 0; i < _attributeTable.Count; i++)
            {
                var levelCount = _attributeTable[i].Count;

                var code = new double[levelCount - 1];

                for (var j = 0; j < levelCount - 1; j++)
                {
                    code[j] = codedDesign[k + j];
                }

                var coding = _codings.GetSingleCoding(levelCount);

                var found = false;

                // Tries each level's row in order and takes the first exact match; a block that
                // matches no row throws below.
                for (var j = 0; j < levelCount; j++)
                {
                    var _code = coding.GetRow(j);

                    var match = true;

                    for (var l = 0; l < levelCount - 1; l++)
                    {
                        if (code[l] != _code[l])
                        {
                            match = false;

                            break;
                        }
                    }

                    if (match)
                    {
                        task[0][i] = j;

                        found = true;

                        break;
                    }
                }

                if (!found)
                {
                    throw new Exception("Could not decode the design.");
                }

                k += levelCount - 1;
            }
        }
        else
        {
            task = new ConjointTask(2, _attributeTable.Count);

            for (var i = 0; i < _attributeTable.Count; i++)
            {
                var levelCount = _attributeTable[i].Count;

                // Number of unordered level pairs, which is how many table rows are searched
                // below; 4 levels give 6.
                var pairCount = levelCount * (levelCount - 1) / 2;

                var code = new double[levelCount - 1];

                for (var j = 0; j < levelCount - 1; j++)
                {
                    code[j] = codedDesign[k + j];
                }

                var coding = _codings.GetPairwiseCoding(levelCount);

                var found = false;

                for (var j = 0; j < pairCount; j++)
                {
                    var _code = coding.GetRow(j);

                    var match = true;

                    for (var l = 0; l < levelCount - 1; l++)
                    {
                        if (code[l] != _code[l])
                        {
                            match = false;

                            break;
                        }
                    }

                    // A direct match means concept 0 held the lower level, which CodeTask signs
                    // +1.
                    if (match)
                    {
                        var (level1, level2) = PairwiseCodingLevels(levelCount, j);

                        task[0][i] = level1;
                        task[1][i] = level2;

                        found = true;

                        break;
                    }

                    // Otherwise the block is compared with the negated row; a match means the
                    // higher level came first, so the levels are written swapped.
                    match = true;

                    for (var l = 0; l < levelCount - 1; l++)
                    {
                        if (code[l] != _code[l] * -1)
                        {
                            match = false;

                            break;
                        }
                    }

                    if (match)
                    {
                        var (level1, level2) = PairwiseCodingLevels(levelCount, j);

                        task[0][i] = level2;
                        task[1][i] = level1;

                        found = true;

                        break;
                    }
                }

                // An all-zero block, which CodeTask writes for equal levels, decodes only if some
                // searched row is all zero; any unmatched block ends here.
                if (!found)
                {
                    throw new Exception("Could not decode the design.");
                }

                k += levelCount - 1;
            }
        }

        return task;
    }
}

internal static class DesignEfficiencyExtensions
{
    /// <summary>
    /// Removes rows from pool x until desiredTaskCount remain, each time dropping the row whose
    /// removal leaves the highest efficiency. x is replaced by the kept rows, and the dropped rows
    /// are returned in removal order. A pool already at the desired size is left unchanged and
    /// yields a 0 x 0 array.
    /// </summary>
    public static double[,] ReducePool(this DesignEfficiency a, int desiredTaskCount, ref double[,] x, string versionTask, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
    {
        var variableCount = x.ColumnCount();

        if (x.RowCount() == desiredTaskCount)
        {
            return new double[0, 0];
        }

        var xtx = Analysis.Mathematics.Statistics.LinearAlgebra.Multiply(Analysis.Mathematics.Statistics.LinearAlgebra.Transpose(x), x);

        var determinant = Analysis.Mathematics.Statistics.LinearAlgebra.Determinant(xtx);

        double[,] xpxInverse;

        try
        {
            // The inverse of X'X feeds the rank-one updates below; a failed inversion is reported
            // as a deficient design.
            xpxInverse = Analysis.Mathematics.Statistics.LinearAlgebra.Inverse(xtx);
        }
        catch
        {
            throw new Exception("The design is deficient.  Please check the prohibitions.");
        }

        progress?.Report(double.NaN, "Reducing Pool...", versionTask);

        // Rows are kept in a list so that removal is a swap with the last row followed by RemoveAt
        // at the end, which avoids shifting; as a result the kept rows end up reordered.
        var keep = x.ToJaggedMatrix().ToList();
        var discard = new List<double[]>();

        while (keep.Count > desiredTaskCount)
        {
            var index = RemoveOneRow(keep, determinant, variableCount, xpxInverse);

            // The row is read before the swap moves it, so the determinant and inverse are updated
            // with the row actually removed.
            var row = keep[index];

            discard.Add(row);

            // Swap the row to the end of the matrix
            (keep[keep.Count - 1], keep[index]) = (keep[index], keep[keep.Count - 1]);

            // Remove the row
            keep.RemoveAt(keep.Count - 1);

            // The determinant is updated first because DeterminantAfterRemove needs the inverse
            // that still includes row, and UpdateInverse overwrites that array in place.
            determinant = DeterminantAfterRemove(determinant, row, variableCount, xpxInverse);

            xpxInverse = UpdateInverse(row, variableCount, xpxInverse);

            cancellationToken.ThrowIfCancellationRequested();

            System.Threading.Tasks.Task.Yield();
        }

        // Update the larger design with the newly determined pool
        x = keep.To2DArray();

        return discard.To2DArray();
    }

    /// <summary>
    /// Takes each discarded row in random order and tries it in place of each row of x in turn. A
    /// replacement is kept only when efficiency rises by more than the 1e-10 tolerance; otherwise
    /// the old row is put back. Replaced rows are not added to discarded, and one discarded row can
    /// be accepted at several positions.
    /// </summary>
    public static void DoSwapsExhaustive(this DesignEfficiency a, ref double[,] x, double[,] discarded, Analysis.Mathematics.StatisticalDistributions.IUniformDistributionSampler random, string versionTask, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
    {
        var tasksToSwap = x.RowCount();
        var discardedCount = discarded.RowCount();

        var discardedOrder = random.GenerateRandomOrder(discardedCount);

        var variableCount = x.ColumnCount();

        progress?.Report(double.NaN, "Swapping discarded tasks...", versionTask);

        for (var i = 0; i < discardedCount; i++)
        {
            var discardedRow = discarded.GetRow(discardedOrder[i]);

            for (var j = 0; j < tasksToSwap; j++)
            {
                // Recomputed at every position because an accepted replacement at an earlier
                // position changes x.
                var e1 = DesignEfficiency.ComputeEfficiency(x);

                var _row = x.GetRow(j);

                for (var k = 0; k < variableCount; k++)
                {
                    x[j, k] = discardedRow[k];
                }

                if (Extensions.CompatibilityLessThanOrEqual(DesignEfficiency.ComputeEfficiency(x), e1))
                {
                    for (var k = 0; k < variableCount; k++)
                    {
                        x[j, k] = _row[k];
                    }
                }
            }

            cancellationToken.ThrowIfCancellationRequested();

            System.Threading.Tasks.Task.Yield();
        }
    }

    /// <summary>
    /// Moves levels from over-used to under-used values when the change keeps the task
    /// unprohibited, distinct from every other task and strictly more efficient. Each of the 20
    /// passes starts again from clones of the input, while efficiency keeps the best value so far.
    /// A later pass therefore replaces output only by beating every earlier pass. If nothing
    /// improves, tasks becomes clones of the input.
    /// </summary>
    public static void ImproveLevelBalance(this DesignEfficiency designEfficiency, IAttributeTable attributeTable, CvaProhibitionsChecker prohibitionsChecker, Analysis.Mathematics.StatisticalDistributions.IUniformDistributionSampler random, ref IList<ConjointTask> tasks, string versionTask, IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
    {
        var output = tasks.Select(x => x.Clone()).ToList();

        var efficiency = designEfficiency.ComputeEfficiency(tasks);

        var attributeCount = attributeTable.Count;

        var taskCount = tasks.Count;

        // The first task's concept count is used for every task, so tasks must not be empty.
        var conceptCount = tasks[0].ConceptCount;

        progress?.Report(double.NaN, "Improving level balance...", versionTask);

        for (uint iteration = 0; iteration < 20; iteration++)
        {
            var tasks2 = tasks.Select(x => x.Clone()).ToList();

            var done = false;

            // Sweeps all attributes in random order and repeats while any change was accepted.
            // Each accepted change raises an efficiency capped at 1 by more than the tolerance, so
            // the loop ends.
            while (!done)
            {
                done = true;

                foreach (var attributeIndex in random.GenerateRandomOrder(attributeCount))
                {
                    var levelCount = attributeTable[attributeIndex].Count;

                    var levelCounts = new int[levelCount];

                    for (var taskIndex = 0; taskIndex < taskCount; taskIndex++)
                    {
                        for (var conceptIndex = 0; conceptIndex < conceptCount; conceptIndex++)
                        {
                            // Counts cover every concept of every task, and levels serve directly
                            // as 0-based indexes.
                            levelCounts[(int)tasks2[taskIndex][conceptIndex][attributeIndex]]++;
                        }
                    }

                    var minimum = int.MaxValue;

                    var maximum = int.MinValue;

                    var minList = new List<int>();

                    for (var l1 = 0; l1 < levelCount; l1++)
                    {
                        if (levelCounts[l1] < minimum)
                        {
                            minList.Add(l1);

                            minimum = levelCounts[l1];
                        }
                        else if (levelCounts[l1] == minimum)
                        {
                            minList.Add(l1);
                        }

                        maximum = Math.Max(maximum, levelCounts[l1]);
                    }

                    // An attribute is rebalanced only when its most and least used levels differ
                    // by more than 1: counts 5, 3, 4 qualify, counts 4, 3, 4 do not.
                    if (maximum - minimum > 1)
                    {
                        random.GenerateRandomOrder(levelCount);

                        foreach (var taskIndex in random.GenerateRandomOrder(taskCount))
                        {
                            for (var conceptIndex = 0; conceptIndex < conceptCount; conceptIndex++)
                            {
                                var level = (int)(tasks2[taskIndex][conceptIndex][attributeIndex]);

                                // Only cells whose level has the maximum count are changed, each
                                // to a level drawn at random from minList.
                                if (levelCounts[level] == maximum)
                                {
                                    var changeLevel = minList[random.NextInt32(minList.Count)];

                                    tasks2[taskIndex][conceptIndex][attributeIndex] = changeLevel;

                                    var ok = true;

                                    if (ok && prohibitionsChecker.IsProhibited(tasks2[taskIndex], true))
                                    {
                                        ok = false;
                                    }

                                    for (var otherTaskIndex = 0; otherTaskIndex < taskCount && ok; otherTaskIndex++)
                                    {
                                        // A change that makes this task equivalent to another task
                                        // is rejected, so the tasks stay distinct.
                                        if (otherTaskIndex != taskIndex && Extensions.IsTaskEquivalent(tasks2[otherTaskIndex], tasks2[taskIndex]))
                                        {
                                            ok = false;
                                        }
                                    }

                                    var efficiency2 = 0d;

                                    if (ok)
                                    {
                                        efficiency2 = designEfficiency.ComputeEfficiency(tasks2);

                                        if (Extensions.CompatibilityLessThanOrEqual(efficiency2, efficiency))
                                        {
                                            ok = false;
                                        }
                                    }

                                    if (ok)
                                    {
                                        done = false;

                                        efficiency = efficiency2;

                                        // output now shares the tasks2 list; rejected attempts are
                                        // undone below, so tasks2 and output keep matching the
                                        // last accepted state.
                                        output = tasks2;
                                    }
                                    else
                                    {
                                        tasks2[taskIndex][conceptIndex][attributeIndex] = level;
                                    }
                                }
                            }
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    System.Threading.Tasks.Task.Yield();
                }
            }
        }

        tasks = output;
    }

    /// <summary>
    /// Swaps the two concepts of a task whenever that lowers the left/right cost, restarting the
    /// scan after each accepted swap. It stops when no single swap helps. The cost is a
    /// non-negative integer that falls with every accepted swap, so the loop ends. Tasks are
    /// changed in place and need at least two concepts.
    /// </summary>
    public static void BalanceLeftRight(this DesignEfficiency a, IAttributeTable attributeTable, ref IList<ConjointTask> tasks)
    {
        var taskCount = tasks.Count;

        var done = false;

        while (!done)
        {
            done = true;

            var cost = CheckBalanceLeftRight(attributeTable, tasks);

            for (var i = 0; i < taskCount; i++)
            {
                (tasks[i][1], tasks[i][0]) = (tasks[i][0], tasks[i][1]);

                // A swap that does not lower the cost is undone by the second exchange below.
                if (CheckBalanceLeftRight(attributeTable, tasks) < cost)
                {
                    done = false;

                    break;
                }

                (tasks[i][1], tasks[i][0]) = (tasks[i][0], tasks[i][1]);
            }
        }
    }

    /// <summary>
    /// For each attribute, counts how often each level appears in concept 0 and in concept 1, and
    /// sums the squares of all counts. With fixed totals, more even counts give a smaller sum.
    /// Example: 4 tasks on a 2-level attribute with left counts (4, 0) and right counts (0, 4) cost
    /// 32; swapping one task gives (3, 1) and (1, 3), cost 20.
    /// </summary>
    private static int CheckBalanceLeftRight(IAttributeTable attributeTable, IList<ConjointTask> tasks)
    {
        var taskCount = tasks.Count;

        var sumOfSquares = 0;

        var attributeCount = attributeTable.Count;

        for (var j = 0; j < attributeCount; j++)
        {
            var levelCount = attributeTable[j].Count;

            var _1 = new int[levelCount];
            var _2 = new int[levelCount];

            for (var i = 0; i < taskCount; i++)
            {
                _1[(int)tasks[i][0][j]]++;
                _2[(int)tasks[i][1][j]]++;
            }

            for (var k = 0; k < levelCount; k++)
            {
                sumOfSquares += _1[k] * _1[k];
                sumOfSquares += _2[k] * _2[k];
            }
        }

        return sumOfSquares;
    }

    /// <summary>
    /// Returns the index of the row whose removal leaves the highest efficiency with x.Count - 1
    /// rows. The first index wins ties, and -1 is returned if no candidate beats 0 by more than the
    /// tolerance.
    /// </summary>
    private static int RemoveOneRow(List<double[]> x, double determinant, int variableCount, double[,] xpxInverse)
    {
        int removeRow = -1;

        var removeEfficiency = 0d;

        for (var i = 0; i < x.Count; i++)
        {
            var newDeterminant = DeterminantAfterRemove(determinant, x[i], variableCount, xpxInverse);

            var efficiency = DesignEfficiency.ComputeEfficiency(newDeterminant, x.Count - 1, variableCount);

            if (Extensions.CompatibilityGreaterThan(efficiency, removeEfficiency))
            {
                removeRow = i;

                removeEfficiency = efficiency;
            }
        }

        return removeRow;
    }

    /// <summary>
    /// Matrix determinant lemma: removing row r gives det(X'X - rr') = det(X'X) * (1 - r'(X'X)^-1
    /// r), and y is that quadratic form. Example: y = 0.25 leaves 75% of the old determinant.
    /// </summary>
    private static double DeterminantAfterRemove(double oldDeterminant, double[] row, int variableCount, double[,] xpxInverse)
    {
        var y = 0d;

        for (var i = 0; i < variableCount; i++)
        {
            for (var j = 0; j < variableCount; j++)
            {
                y += row[i] * row[j] * xpxInverse[i, j];
            }
        }

        var newDeterminate = oldDeterminant * (1 + (-1) * y);

        return newDeterminate;
    }

    /// <summary>
    /// Sherman-Morrison for removing row r, with A = X'X: (A - rr')^-1 = A^-1 + (A^-1 r)(A^-1 r)' /
    /// (1 - r'A^-1 r). pax is A^-1 r, xPaX is the denominator, and the double negation in the loop
    /// adds the outer product.
    /// </summary>
    private static double[,] UpdateInverse(double[] row, int variableCount, double[,] xpxInverse)
    {
        var pax = Analysis.Mathematics.Statistics.LinearAlgebra.Multiply(xpxInverse, row);

        var xPaX = 0d;

        for (var i = 0; i < variableCount; i++)
        {
            xPaX -= (row[i] * pax[i]);
        }

        xPaX += 1;

        // A denominator below 1e-6 means the remaining rows leave X'X singular or nearly so, and
        // the update would divide by it.
        if (xPaX < 0.000001)
        {
            throw new Exception("The design is inadequate.");
        }

        for (var i1 = 0; i1 < variableCount; i1++)
        {
            for (var i2 = 0; i2 < variableCount; i2++)
            {
                xpxInverse[i1, i2] -= ((-1) * pax[i1] * pax[i2]) / xPaX;
            }
        }

        return xpxInverse;
    }
}
