/*
 * Holds an optional square covariance matrix with change notification and dirty tracking. All
 * values live in one two-dimensional array. The jagged Matrix property exposes a copy of that
 * array for XML serialization, while the indexer and GetPriorCovarianceMatrix reach the array
 * directly. Resizing through VariableCount and replacing through SetPriorCovarianceMatrix mark the
 * object dirty and raise the change event, but element writes through the indexer or the Matrix
 * setter do neither. ClearDirty resets the flag.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo
{
    /// <summary>
    ///     Implementation of <see cref="IPriorCovarianceMatrixInfo" />
    /// </summary>
    public class PriorCovarianceMatrixInfo : IPriorCovarianceMatrixInfo, ISupportDirtyEvents
    {
        /// <summary>
        /// Stays null until a size or a matrix is assigned, so VariableCount reads 0 for a new
        /// instance.
        /// </summary>
        private double[,] _matrix;

        /// <summary>
        ///     Default constructor
        /// </summary>
        public PriorCovarianceMatrixInfo()
        {
            Enabled = false;
        }

        /// <summary>
        ///     Matrix
        /// </summary>
        public double[][] Matrix
        {
            get
            {
                // A null backing array gives VariableCount 0, so the getter returns an empty
                // jagged array.
                var matrix = new double[VariableCount][];

                for (var i = 0; i < VariableCount; i++)
                {
                    matrix[i] = new double[VariableCount];

                    for (var j = 0; j < VariableCount; j++)
                        matrix[i][j] = _matrix[i, j];
                }

                return matrix;
            }
            set
            {
                if (value == null)
                {
                    // Clearing the matrix raises no event and leaves the dirty flag unchanged.
                    _matrix = null;
                    return;
                }

                // Resizes first so the backing array fits before the copy. A size change marks the
                // object dirty and raises the event, while an equal size keeps the existing array.
                VariableCount = value.RowCount();

                for (var i = 0; i < VariableCount; i++)
                for (var j = 0; j < VariableCount; j++)
                    _matrix[i, j] = value[i][j];
            }
        }

        /// <summary>
        ///     Enabled
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        ///     Element access
        /// </summary>
        /// <param name="r">Row</param>
        /// <param name="c">Column</param>
        [XmlIgnore]
        public double this[int r, int c]
        {
            get => _matrix[r, c];
            // Writes here skip SetDirty and the change event.
            set => _matrix[r, c] = value;
        }

        [XmlIgnore]
        public int VariableCount
        {
            get => _matrix == null ? 0 : _matrix.RowCount();
            set
            {
                // The same size keeps the current values, and any other size, for example 3 to 4,
                // replaces them with a zero-filled array.
                if (_matrix != null && _matrix.RowCount() == value)
                    return;

                _matrix = new double[value, value];

                SetDirty();

                EventChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public double[,] GetPriorCovarianceMatrix()
        {
            return _matrix;
        }

        public bool SetPriorCovarianceMatrix(double[,] matrix)
        {
            if (matrix.RowCount() != matrix.ColumnCount())
                throw new ArgumentException("The matrix is not square.");

            if (_matrix == null || matrix.RowCount() != VariableCount)
            {
                // Keeps the caller's array itself, so later edits to that array show up here
                // without any event.
                _matrix = matrix;

                SetDirty();

                EventChanged?.Invoke(this, EventArgs.Empty);
            }
            else
                for (var i = 0; i < matrix.RowCount(); i++)
                for (var j = 0; j < matrix.ColumnCount(); j++)
                    if (matrix[i, j] != _matrix[i, j])
                    {
                        _matrix = matrix;

                        SetDirty();

                        EventChanged?.Invoke(this, EventArgs.Empty);

                        // Leaves only the inner loop, but because _matrix is now the new array, no
                        // further difference is found and the event fires once.
                        break;
                    }

            // The flag stays true from earlier changes until ClearDirty, so a true result doesn't
            // prove this call changed anything.
            return IsDirty;
        }

        private event EventHandler EventChanged;

        public event EventHandler PriorCovarianceMatrixChanged
        {
            add
            {
                // A handler that is already subscribed is not added again, so it runs once per
                // change.
                if (EventChanged == null || !EventChanged.GetInvocationList().Contains(value))
                    EventChanged += value;
            }
            remove => EventChanged -= value;
        }

        private event DirtyEventHandler EventDirtyChanged;

        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                if (EventDirtyChanged == null || !EventDirtyChanged.GetInvocationList().Contains(value))
                    EventDirtyChanged += value;
            }
            remove => EventDirtyChanged -= value;
        }

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public void SetDirty()
        {
            IsDirty |= true;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            IsDirty = false;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
    }
}
