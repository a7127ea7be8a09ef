/*
 * Stores a fixed-length vector of utilities together with cached exp(u) and 1/exp(u) for each
 * entry, so repeated lookups skip recomputing exponentials. Enumeration yields the raw utilities,
 * not the cached values.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
  internal class UtilityHelper : IEnumerable<double>
  {
    private readonly int _utilityCount;
    private readonly double[] _utilities;
    private readonly double[] _exponentials;
    private readonly double[] _inverseExponentials;

    public UtilityHelper(int utilityCount)
    {
      _utilityCount = utilityCount;
      _utilities = new double[_utilityCount];
      // The utility array starts at zero, so every cached exponential and inverse begins at 1.
      _exponentials = _utilities.Select(x => Math.Exp(x)).ToArray();
      _inverseExponentials = _exponentials.Select(x => 1.0 / x).ToArray();
    }
    public double this[int idx] 
    { 
      get 
      { 
        // Valid indices are 0 to utilityCount-1; any other index throws IndexOutOfRangeException,
        // here and in the other accessors.
        if (idx < 0 || idx >= _utilityCount) { throw new IndexOutOfRangeException("Index"); }
        return _utilities[idx]; 
      }
      set 
      {
        if (idx < 0 || idx >= _utilityCount) { throw new IndexOutOfRangeException("Index"); }
        // Caches are refreshed only when the value changes, which keeps all three arrays
        // consistent; for example, setting 0.5 stores exp 1.6487 and inverse 0.6065.
        if (value != _utilities[idx])
        {
          _utilities[idx] = value;
          _exponentials[idx] = Math.Exp(value);
          _inverseExponentials[idx] = 1.0 / _exponentials[idx];
        }
      } 
    }
    public double GetExponential(int idx)
    {
      if (idx < 0 || idx >= _utilityCount) { throw new IndexOutOfRangeException("Index"); }
      return _exponentials[idx];
    }
    public double GetInverseExponential(int idx)
    {
      if (idx < 0 || idx >= _utilityCount) { throw new IndexOutOfRangeException("Index"); }
      return _inverseExponentials[idx];
    }
    public double[] GetCopy()
    {
      return _utilities.Copy<double>();
    }

    public IEnumerator<double> GetEnumerator()
    {
      return ((IEnumerable<double>)_utilities).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _utilities.GetEnumerator();
    }
  }
}
