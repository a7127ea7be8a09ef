/*
 * Holds one fit and a fixed-length value vector per respondent and draw in memory. Create sizes
 * both grids, and Set checks the vector's length and stores a copy. Get copies a draw into the
 * caller's buffer, reallocating the buffer when its length differs.
 */
using System;

namespace BRASATEC.Analysis.HB
{
    /// <summary>
    /// A fit and a vector of values for each respondent and draw.
    /// </summary>
    public interface ICumulativeDraws : IDisposable
    {
        int RespondentCount { get; }

        int DrawCount { get; }

        void Set(int respondent, int draw, double fit, double[] values);

        /// <summary>
        /// Copies out the fit and values of a respondent's draw (zero before any Set).
        /// </summary>
        void Get(int respondent, int draw, ref double fit, ref double[] values);
    }

    public class CumulativeDraws : ICumulativeDraws
    {
        /// <summary>
        /// Indexed [respondent, draw]; its dimensions give RespondentCount and DrawCount.
        /// </summary>
        private readonly double[,] _fits;
        /// <summary>
        /// Each slot stays null until its draw is Set.
        /// </summary>
        private readonly double[,][] _values;
        /// <summary>
        /// The length that every stored vector and every returned buffer must have.
        /// </summary>
        private readonly int _valueCount;

        private CumulativeDraws(int respondentCount, int drawCount, int valueCount)
        {
            _fits = new double[respondentCount, drawCount];
            _values = new double[respondentCount, drawCount][];
            _valueCount = valueCount;
        }

        public static ICumulativeDraws Create(int respondentCount, int drawCount, int valueCount)
        {
            return new CumulativeDraws(respondentCount, drawCount, valueCount);
        }

        public int RespondentCount => _fits.GetLength(0);

        public int DrawCount => _fits.GetLength(1);

        public void Set(int respondent, int draw, double fit, double[] values)
        {
            if (values.Length != _valueCount)
            {
                throw new ArgumentException($"Expected {_valueCount} values, got {values.Length}.", nameof(values));
            }
            _fits[respondent, draw] = fit;
            // Cloning keeps the stored draw unchanged when the caller later reuses its array.
            _values[respondent, draw] = (double[])values.Clone();
        }

        /// <summary>
        /// The draws are held in memory: nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public void Get(int respondent, int draw, ref double fit, ref double[] values)
        {
            fit = _fits[respondent, draw];
            // A null or wrongly sized buffer is replaced, and the caller receives the new array
            // through ref.
            if (values == null || values.Length != _valueCount)
            {
                values = new double[_valueCount];
            }
            var stored = _values[respondent, draw];
            // An unset draw reads back as fit 0 and all-zero values.
            if (stored == null)
            {
                Array.Clear(values, 0, values.Length);
            }
            else
            {
                stored.CopyTo(values, 0);
            }
        }
    }
}
