using System;
using System.Linq;
using System.Collections.Generic;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Acbc.MonotoneRegression.Core
{
  /// <summary>
  /// Constrains the BuggyOLS algorithm, which uses dummy coding for attributes with
  /// more than 2 levels.
  /// </summary>
  internal class DummyFullConstraintAlgorithm
  {
    #region Member Variables

    // The attribute model.
    private IAttributeModel _model;

    // The number of attributes.
    private int _numAttributes;

    // The number of levels for each attribute
    private int[] _numLevels;

    // The maximum number of tries to find a solution.
    private const int MAXTRIES = 10000;

    private double[][] _respondentPartWorths;

    #endregion Member Variables

    #region Public Members

    /// <summary>
    /// Factory method for a fully constrained algorithm.
    /// </summary>
    /// <param name="model">The attribute model.</param>
    /// <returns>The constraint algorithm.</returns>
    public static DummyFullConstraintAlgorithm CreateConstraintAlgorithm(IAttributeModel model)
    {
      var constraints = new DummyFullConstraintAlgorithm
      {
        _model = model,
        _numAttributes = model.Count,
        _numLevels = new int[model.Count]
      };

      for (int i = 0; i < model.Count; i++)
      {
        constraints._numLevels[i] = model[i].Count;
      }

      return constraints;
    }

    /// <summary>
    /// Put this over BuggyOLS to make sure solution doesn't violate constraints.
    /// Input: Array of OLS utilities for one respondent produced by BuggyOLS.
    /// </summary>
    /// <param name="constraints">Level pair constraints collection.</param>
    /// <param name="adUtils">The utilities to constrain.</param>
    /// <returns>The new set of constrained utilities.</returns>
    public double[] Constrain(IEnumerable<AcbcConstraint> constraints, double[] adUtils)
    {
      bool linConstraints = true;

      // With no rules the input array itself is returned, not a copy.
      if (constraints == null || !constraints.Any())
      {
        return adUtils;
      }

      int ii, jj;
      double[] dOut;

      // The per-attribute buffers are built once and reused on later calls, so each call
      // overwrites them completely before use.
      if (_respondentPartWorths == null)
      {
        _respondentPartWorths = new double[_numAttributes][];

        for (int i = 0; i < _numAttributes; i++)
        {
          _respondentPartWorths[i] = new double[
                    _model.GetCodedParameterCount(i, VariableCodingMethod.CategoricalDummyFull, false)];
        }
      }

      // Get part-worths as an array of doubles
      ii = 0;
      // Unpacks the flat utility vector into per-attribute arrays in model order. An attribute
      // with more than one dummy parameter takes one value per level, one with a single parameter
      // takes one value, and one with none takes nothing.
      for (int attr = 0; attr < _numAttributes; attr++)
      {
        if (_model.GetCodedParameterCount(attr, VariableCodingMethod.CategoricalDummyFull, false) > 1)
        {
          for (jj = 0; jj < _numLevels[attr]; jj++)
          {
            _respondentPartWorths[attr][jj] = adUtils[ii++];
          }
        }
        else if (_model.GetCodedParameterCount(attr, VariableCodingMethod.CategoricalDummyFull, false) != 0)
        {
          _respondentPartWorths[attr][0] = adUtils[ii++];
        }
      }

      // Repeats full passes over all rules until one pass changes nothing, because fixing one rule
      // can break another already checked in the same pass.
      for (jj = 0; jj < MAXTRIES; jj++)
      {
        bool bUsedHK = false;

        foreach (var constraint in constraints)
        {
          switch (constraint.Type)
          {
            case AcbcConstraintType.Level:
              if (_respondentPartWorths[constraint.Attribute][constraint.Level1] <
                  _respondentPartWorths[constraint.Attribute][constraint.Level2])
              {
                // Both levels are set to their mean, nudged by 0.0001 apart, so Level1 ends
                // strictly above Level2. For example, 1.0 and 3.0 become 2.0001 and 1.9999.
                double dSum = _respondentPartWorths[constraint.Attribute][constraint.Level1] +
                              _respondentPartWorths[constraint.Attribute][constraint.Level2];
                dSum /= 2;
                _respondentPartWorths[constraint.Attribute][constraint.Level1] = dSum + 0.0001;
                _respondentPartWorths[constraint.Attribute][constraint.Level2] = dSum - 0.0001;
                bUsedHK |= linConstraints;
              }
              break;
            // Only the first part-worth of the attribute is checked, and an offending value is set
            // to zero rather than flipped.
            case AcbcConstraintType.LinearZero:
              if (constraint.Comparator == AcbcConstraintComparator.GreaterThan &&
                  _respondentPartWorths[constraint.Attribute][0] < 0.0)
              {
                _respondentPartWorths[constraint.Attribute][0] = 0.0;
                bUsedHK |= linConstraints;
              }
              else if (constraint.Comparator == AcbcConstraintComparator.LessThan &&
                  _respondentPartWorths[constraint.Attribute][0] > 0.0)
              {
                _respondentPartWorths[constraint.Attribute][0] = 0.0;
                bUsedHK |= linConstraints;
              }
              break;
          }
        }

        if (!bUsedHK)
        {
          break;
        }
      }

      // The loop counter reaches MAXTRIES only when every pass still changed something, so the
      // rules are treated as unsatisfiable.
      if (jj == MAXTRIES)
      {
        throw new Exception("The constraints could not be satisfied.  Try using fewer constraints.");
      }

      // Transfer shadow model back.
      dOut = adUtils.Copy();
      ii = 0;
      for (int attr = 0; attr < _numAttributes; attr++)
      {
        if (_model.GetCodedParameterCount(attr, VariableCodingMethod.CategoricalDummyFull, false) > 1)
        {
          for (jj = 0; jj < _numLevels[attr]; jj++)
          {
            dOut[ii++] = _respondentPartWorths[attr][jj];
          }
        }
        else if (_model.GetCodedParameterCount(attr, VariableCodingMethod.CategoricalDummyFull, false) == 1)
        {
          dOut[ii++] = _respondentPartWorths[attr][0];
        }
      }

      return dOut;
    }
    #endregion Public Members
  }
}
