/*
 * Gives a logit estimation its respondents, parameter count and fixed settings through two
 * interfaces. The constructor computes the parameter count once. It starts from dummy coding with
 * the last level omitted, then adds one parameter per qualifying attribute whose levels were all
 * omitted, and one for the screener. The settings are constant: minimal reporting, step 1.0, at
 * most 100 iterations, convergence limit 0.00001, and no constraints.
 */
namespace BRASATEC.Analysis.Acbc.InteractionSearch.Core
{
  using System.Collections.Generic;
  using System.Linq;
  using BRASATEC.Analysis.Acbc.InteractionSearch.Abstractions;
  using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
  using BRASATEC.Analysis.Build.Acbc.Legacy;
  using BRASATEC.Data.Acbc.Abstractions;
  using BRASATEC.Data.Conjoint.Attributes.Abstractions;
  using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
  using BRASATEC.Data.VariableCoding.Abstractions;

  internal class LogitDataProvider : IAcbcLogitDataProvider, IAcbcLogitSettings
  {
    private readonly IList<AcbcBuildRespondent> _resps;

    /// <summary>
    /// The respondent list is kept by reference, so later changes to it show through NumRespondents
    /// and GetRespondent. omittedlevels is read by attribute position and needs an entry for each
    /// attribute in the model.
    /// </summary>
    public LogitDataProvider(IList<AcbcBuildRespondent> resps, bool bIncludeScreener, IAttributeModel model, IEnumerable<AcbcOmittedLevelOption> omittedlevels)
    {
      this._resps = resps;
      IncludeScreenerParameter = bIncludeScreener;
      this.AttributeModel = model;
      this.OmittedLevels = omittedlevels.ToArray();

      int numVariables = this.AttributeModel.GetCodedParameterCount(VariableCodingMethod.CategoricalDummyLastOmitted, false, false);

      // Need to include the main effects that are omitted due to all levels
      // in all winning concepts at NONE.
      for (int i = 0; i < this.AttributeModel.Count; i++)
      {
        // Only process non-quant attributes
        if ((this.AttributeModel.AttributeCodingMethods[i] != AttributeCodingMethod.Excluded) &&
          (this.AttributeModel[i].RankOrder == AttributeRankOrder.None) &&
          (this.OmittedLevels.ToArray()[i] == AcbcOmittedLevelOption.LevelsOmitted))
        {
          // Only attributes that are not excluded, have no rank order and are marked LevelsOmitted
          // count here. Example: a base of 10, two such attributes and the screener give 13.
          numVariables++;
        }
      }

      if (bIncludeScreener)
      {
        numVariables++;
      }

      this.NumVariables = numVariables;
    }

    public IAttributeModel AttributeModel { get; }

    public IEnumerable<AcbcOmittedLevelOption> OmittedLevels { get; private set; }

    public int NumVariables { get; private set; }

    public bool IncludeScreenerParameter { get; private set; }

    /// <summary>
    /// This is never assigned in this class and stays 0.
    /// </summary>
    public int SummedAttribute { get; private set; }

    public int NumRespondents
    {
      get
      {
        return this._resps.Count;
      }
    }

    /// <summary>
    /// idx is zero-based and must be below NumRespondents.
    /// </summary>
    public AcbcBuildRespondent GetRespondent(int idx)
    {
      return this._resps[idx];
    }

    public AcbcLogitReportDetail ReportDetail
    {
      get
      {
        return AcbcLogitReportDetail.Minimal;
      }
    }

    public double StepValue
    {
      get
      {
        return 1.0d;
      }
    }

    public int MaxIterations
    {
      get
      {
        return 100;
      }
    }

    public double ConvergenceLimit
    {
      get
      {
        return 0.00001;
      }
    }

    public IEnumerable<Analysis.Acbc.Constraints.AcbcConstraint> Constraints
    {
      get
      {
        // This returns null rather than an empty sequence.
        return null;
      }
    }
  }
}
