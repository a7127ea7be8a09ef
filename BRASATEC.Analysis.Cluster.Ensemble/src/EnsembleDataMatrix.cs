/*
 * Holds a matrix of doubles with a fixed row count, built by appending blocks of columns, and
 * records each block as an (offset, count) partition. Cells are kept in a dictionary keyed by
 * (row, column), and any missing cell reads as zero. ToDataProvider turns the matrix into one
 * record per row across all columns. ToCategoricalDataProvider turns each partition into one
 * nominal variable coded by the first nonzero column in that block. Row IDs in both providers are
 * the 1-based row numbers as strings.
 */
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Data.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Ensemble;

internal class EnsembleDataMatrix : ICloneable<EnsembleDataMatrix>
{
    /// <summary>
    /// Holds one label per column in column order, and the categorical provider takes the label at
    /// each partition's offset.
    /// </summary>
    private readonly List<string> _columnLabels;
    private readonly Dictionary<(int Row, int Col), double> _data;
    /// <summary>
    /// Gets one entry per AddDataColumns call, where Offset is the first column index of that
    /// block.
    /// </summary>
    private readonly List<(int Offset, int Count)> _partitions;

    /// <summary>
    /// The row count is fixed here for the object's lifetime, and columns start at zero until
    /// blocks are added.
    /// </summary>
    public EnsembleDataMatrix(int rowCount)
    {
        _columnLabels = new List<string>();
        _data = new Dictionary<(int Row, int Col), double>();
        _partitions = new List<(int, int)>();

        RowCount = rowCount;
        ColumnCount = 0;
    }

    public IEnumerable<string> ColumnLabels => _columnLabels;

    public int RowCount { get; }

    public int ColumnCount { get; private set; }

    /// <summary>
    /// Throws ArgumentException when the row count differs, and otherwise places the block to the
    /// right of the existing columns.
    /// </summary>
    public void AddDataColumns(string[] columnLabels, double[,] data)
    {
        if (data.RowCount() != RowCount)
        {
            throw new ArgumentException($"Row count mismatch. Expected: {RowCount}, Actual: {data.RowCount()}");
        }

        _columnLabels.AddRange(columnLabels);
        ColumnCount += data.ColumnCount();

        // Worked out after the increment, so with ColumnCount 3 and a 2-column block, ColumnCount
        // becomes 5, columnIndex is 3 and the partition is (3, 2).
        var columnIndex = ColumnCount - data.ColumnCount();
        _partitions.Add((columnIndex, data.ColumnCount()));

        for (int row = 0; row < RowCount; row++)
        {
            for (int p = 0; p < data.ColumnCount(); p++)
            {
                // Copies every cell, zeros included, unlike the indexer setter, which drops zeros.
                _data[(row, columnIndex + p)] = data[row, p];
            }
        }
    }

    public double this[int row, int column]
    {
        get
        {
            // Both accessors throw ArgumentOutOfRangeException outside 0..RowCount-1 and
            // 0..ColumnCount-1.
            ValidateIndex(row, column);

            if (_data.TryGetValue((row, column), out var value))
            {
                return value;
            }

            return 0;
        }
        set
        {
            ValidateIndex(row, column);

            // Removing zero cells keeps the dictionary sparse, and reading such a cell back still
            // gives 0.
            if (value == 0)
            {
                _data.Remove((row, column));
            }
            else
            {
                _data[(row, column)] = value;
            }
        }
    }

    /// <summary>
    /// Builds each row as a dense array in column order, reading missing cells as 0.
    /// </summary>
    public IClusteringDataProvider ToDataProvider()
    {
        double[] GetRow(int row)
        {
            var data = new double[ColumnCount];

            for (int col = 0; col < ColumnCount; col++)
            {
                data[col] = this[row, col];
            }

            return data;
        }

        var provider = new ClusteringDataProvider();

        for (int row = 0; row < RowCount; row++)
        {
            var data = GetRow(row);
            provider.Add(new ClusterDataRecord($"{row + 1}", data));
        }

        return provider;
    }

    /// <summary>
    /// Codes each partition with the 1-based position of its first nonzero column. For a 3-column
    /// block, a row [0, 5, 0] codes 2 and a row [0, 0, 0] codes 4.
    /// </summary>
    public IClusteringDataProvider ToCategoricalDataProvider()
    {
        var provider = new ClusteringDataProvider();
        var levels = new int[_partitions.Count];
        var encoded = new double[RowCount][];

        for (int row = 0; row < RowCount; row++)
        {
            var variables = new double[_partitions.Count];

            for (int variable = 0; variable < _partitions.Count; variable++)
            {
                var (offset, count) = _partitions[variable];

                // A row with no nonzero column in this partition gets its own
                // reserved category, one past the partition's column count.
                var value = count + 1;

                for (int col = 0; col < count; col++)
                {
                    if (this[row, offset + col] != 0)
                    {
                        value = col + 1;
                        break;
                    }
                }

                variables[variable] = value;
                // Keeps the largest code seen for each variable, and this maximum becomes the
                // category count.
                if (value > levels[variable])
                {
                    levels[variable] = value;
                }
            }

            encoded[row] = variables;
        }

        for (int row = 0; row < RowCount; row++)
        {
            provider.Add(new ClusterDataRecord($"{row + 1}", encoded[row]));
        }

        // A partition's variable label is the label of its first column.
        provider.VariableLabels = _partitions.Select((p, i) => _columnLabels[p.Offset]).ToList();

        // At least two categories per variable (binary), even if every row lands in the same category
        provider.VariableInfo = levels.Select(count => new ClusterVariableInfo(VariableType.Nominal, Math.Max(count, 2))).ToList();

        return provider;
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Fills new collections, so later writes to either matrix leave the other unchanged, and the
    /// private ColumnCount setter is reachable here because the copy is the same class.
    /// </summary>
    public EnsembleDataMatrix Clone()
    {
        var copy = new EnsembleDataMatrix(RowCount)
        {
            ColumnCount = ColumnCount
        };

        copy._columnLabels.AddRange(_columnLabels);
        copy._data.AddRange(_data);
        copy._partitions.AddRange(_partitions);

        return copy;
    }

    private void ValidateIndex(int row, int column)
    {
        if (row < 0 || row >= RowCount)
        {
            throw new ArgumentOutOfRangeException(nameof(row), $"Row index {row} is out of range. Current row count: {RowCount}");
        }

        if (column < 0 || column >= ColumnCount)
        {
            throw new ArgumentOutOfRangeException(nameof(column), $"Column index {column} is out of range. Current column count: {ColumnCount}");
        }
    }
}
