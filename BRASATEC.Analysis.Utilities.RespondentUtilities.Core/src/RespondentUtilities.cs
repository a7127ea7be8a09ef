/*
 * Keeps fits and utility vectors in dictionaries keyed by respondent index, for data small enough
 * for managed memory.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;

namespace BRASATEC.Analysis.Utilities.RespondentUtilities.Core
{
    internal class RespondentUtilities : IRespondentUtilities
    {
        private readonly Dictionary<int, double> _fits = new Dictionary<int, double>();
        private readonly Dictionary<int, double[]> _utilities = new Dictionary<int, double[]>();

        public void Get(int idx, ref double fit, ref double[] utilities)
        {
            fit = _fits[idx];
            _utilities[idx].CopyTo(utilities, 0);
        }

        public void Set(int idx, double fit, double[] utilities)
        {
            _fits[idx] = fit;
            // The clone stores a private copy, so later changes to the caller's array leave the
            // stored utilities unchanged.
            _utilities[idx] = (double[]) utilities.Clone();
        }
    }
}
