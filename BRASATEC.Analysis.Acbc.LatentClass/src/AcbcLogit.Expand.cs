using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Acbc.LatentClass
{
  public partial class AcbcLogit
  {
    // function ExpandPartialParameters()
    // expands the estimated parameters to one utility per level: a part-worth attribute is coded
    // without its last level, which gets utility 0 (and standard error 0) here, in its main effect
    // and in its interactions. Linear, piecewise and screener parameters are copied as estimated.

    private void ExpandPartialParameters(double[] adUtilities, ref double[] adExpanded, ref double[] adStdErrors)
    {
      var utilities = new List<double>();
      var stdErrors = new List<double>();
      int iAdj = 0;
      for (int iAtt = 0; iAtt < _provider.AttributeModel.Count; iAtt++)
      {
        switch (_provider.AttributeModel.AttributeCodingMethods[iAtt])
        {
          case AttributeCodingMethod.PartWorth:
            for (int iLevel = 0; iLevel < _provider.AttributeModel[iAtt].Count - 1; iLevel++)
            {
              utilities.Add(adUtilities[iAdj]);
              stdErrors.Add(Math.Sqrt(_covariances[iAdj][iAdj]));
              iAdj++;
            }
            utilities.Add(0.0);
            stdErrors.Add(0.0);
            break;
          case AttributeCodingMethod.Piecewise:
            for (int iLevel = 0; iLevel < _provider.AttributeModel[iAtt].Count - 1; iLevel++)
            {
              utilities.Add(adUtilities[iAdj]);
              stdErrors.Add(Math.Sqrt(_covariances[iAdj][iAdj]));
              iAdj++;
            }
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
          case AttributeCodingMethod.UserSpecified:
            utilities.Add(adUtilities[iAdj]);
            stdErrors.Add(Math.Sqrt(_covariances[iAdj][iAdj]));
            iAdj++;
            break;
        }
      }

      // interactions follow, one row per level of the first attribute and one column per level
      // of the second; a row or column of a part-worth reference level gets utility 0
      foreach (AttributeInteraction inter in _provider.AttributeModel.Interactions)
      {
        int coded1 = CodedCount(inter.Attribute1), coded2 = CodedCount(inter.Attribute2);
        int expanded1 = ExpandedCount(inter.Attribute1), expanded2 = ExpandedCount(inter.Attribute2);
        for (int i = 0; i < expanded1; i++)
        {
          for (int j = 0; j < expanded2; j++)
          {
            if (i < coded1 && j < coded2)
            {
              int k = iAdj + i * coded2 + j;
              utilities.Add(adUtilities[k]);
              stdErrors.Add(Math.Sqrt(_covariances[k][k]));
            }
            else
            {
              utilities.Add(0.0);
              stdErrors.Add(0.0);
            }
          }
        }
        iAdj += coded1 * coded2;
      }

      // the remaining parameters (screener) follow unchanged
      for (; iAdj < adUtilities.Length; iAdj++)
      {
        utilities.Add(adUtilities[iAdj]);
        stdErrors.Add(Math.Sqrt(_covariances[iAdj][iAdj]));
      }

      adExpanded = utilities.ToArray();
      adStdErrors = stdErrors.ToArray();
    }

    private int CodedCount(int iAtt)
    {
      switch (_provider.AttributeModel.AttributeCodingMethods[iAtt])
      {
        case AttributeCodingMethod.PartWorth:
        case AttributeCodingMethod.Piecewise:
          return _provider.AttributeModel[iAtt].Count - 1;
        case AttributeCodingMethod.Excluded:
          return 0;
        default:
          return 1;
      }
    }

    private int ExpandedCount(int iAtt)
    {
      return _provider.AttributeModel.AttributeCodingMethods[iAtt] == AttributeCodingMethod.PartWorth
        ? _provider.AttributeModel[iAtt].Count
        : CodedCount(iAtt);
    }
  }
}
