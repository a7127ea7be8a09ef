/*
 * Builds the parameter layout of an attribute model. Two methods return ordered label lists, and
 * one returns an expanded parameter count. Each method walks the attributes in index order and
 * adds entries according to each attribute's coding method. It then walks the interaction list,
 * producing the cross product of the two attributes' entries, and appends one screener entry when
 * includescreener is set. The label methods differ only in whether part-worth attributes drop
 * their last level, while the count method expands part-worth, piecewise and the attribute at
 * priceatt to their full level counts.
 */
using System.Collections.Generic;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Build.Acbc.Legacy
{
  public static class AcbcBuildExtensions
  {
    /// <summary>
    /// Returns labels in parameter order: main effects by attribute index, then interaction terms,
    /// then "NONE".
    /// </summary>
    public static IEnumerable<string> GetAcbcParameterLabels(this IAttributeModel modelinfo, IEnumerable<AcbcOmittedLevelOption> omissions, bool includescreener)
    {
      List<string> result = new List<string>();

      for (int i = 0; i < modelinfo.Count; i++)
      {
        switch (modelinfo.AttributeCodingMethods[i])
        {
          case AttributeCodingMethod.Excluded:
            break;
          case AttributeCodingMethod.PartWorth:
            // Stops one short of the level count, so the last level gets no label; an attribute
            // with levels A, B, C, D yields A, B, C.
            for (int j = 0; j < modelinfo[i].Count - 1; j++)
              result.Add(modelinfo[i][j].Label);
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
            result.Add(modelinfo[i].Label);
            break;
          case AttributeCodingMethod.Piecewise:
            // Labels are numbered from 1 after the attribute label, so an attribute with four
            // levels gives Label_1, Label_2, Label_3.
            for (int j = 0; j < modelinfo[i].Count - 1; j++)
              result.Add(string.Format("{0}_{1}", modelinfo[i].Label, j + 1));
            break;
          case AttributeCodingMethod.UserSpecified:
            result.Add(modelinfo[i].Label);
            break;
          default:
            break;
        }
      }

      // Interaction terms follow all main effects, in the order of the Interactions list.
      for (int i = 0; i < modelinfo.Interactions.Count; i++)
      {
        var inter = modelinfo.Interactions[i];
        var a1 = inter.Attribute1;
        var a2 = inter.Attribute2;

        List<string> list1 = new List<string>();

        // Each side is rebuilt with the same per-level rules as the main-effect loop, so an
        // interaction's labels match its attributes' main-effect labels. An Excluded side leaves
        // its list empty, and the interaction then adds no labels at all. A Piecewise or
        // UserSpecified side throws NotImplementedException here, even though the main-effect loop
        // accepts both.
        switch (modelinfo.AttributeCodingMethods[a1])
        {
          case AttributeCodingMethod.PartWorth:
            for (int j = 0; j < modelinfo[a1].Count - 1; j++)
              list1.Add(modelinfo[a1][j].Label);
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
            list1.Add(modelinfo[a1].Label);
            break;
          case AttributeCodingMethod.UserSpecified:
          case AttributeCodingMethod.Piecewise:
            throw new System.NotImplementedException();
          case AttributeCodingMethod.Excluded:
            break;
        }

        List<string> list2 = new List<string>();

        switch (modelinfo.AttributeCodingMethods[a2])
        {
          case AttributeCodingMethod.PartWorth:
            for (int j = 0; j < modelinfo[a2].Count - 1; j++)
              list2.Add(modelinfo[a2][j].Label);
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
            list2.Add(modelinfo[a2].Label);
            break;
          case AttributeCodingMethod.UserSpecified:
          case AttributeCodingMethod.Piecewise:
            throw new System.NotImplementedException();
          case AttributeCodingMethod.Excluded:
            break;
        }

        // Attribute1 entries form the outer loop. A part-worth side labelled A, B, C crossed with
        // a linear Price side gives "A x Price", "B x Price", "C x Price".
        for (int j = 0; j < list1.Count; j++)
          for (int k = 0; k < list2.Count; k++)
            result.Add(string.Format("{0} x {1}", list1[j], list2[k]));
      }

      // The screener label is always last, after every interaction label.
      if (includescreener)
        result.Add("NONE");

      return result;
    }

    /// <summary>
    /// Same layout as GetAcbcParameterLabels, except that part-worth attributes list every level,
    /// so levels A to D yield four labels instead of three. Any Piecewise attribute, whether a main
    /// effect or an interaction side, throws NotImplementedException.
    /// </summary>
    public static IEnumerable<string> GetAcbcPartiallyExpandedParameterLabels(this IAttributeModel modelinfo, IEnumerable<AcbcOmittedLevelOption> omissions, bool includescreener)
    {
      List<string> result = new List<string>();

      for (int i = 0; i < modelinfo.Count; i++)
      {
        switch (modelinfo.AttributeCodingMethods[i])
        {
          case AttributeCodingMethod.Excluded:
            break;
          case AttributeCodingMethod.PartWorth:
            for (int j = 0; j < modelinfo[i].Count; j++)
              result.Add(modelinfo[i][j].Label);
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
            result.Add(modelinfo[i].Label);
            break;
          case AttributeCodingMethod.Piecewise:
            throw new System.NotImplementedException();
          case AttributeCodingMethod.UserSpecified:
            result.Add(modelinfo[i].Label);
            break;
          default:
            break;
        }
      }

      for (int i = 0; i < modelinfo.Interactions.Count; i++)
      {
        var inter = modelinfo.Interactions[i];
        var a1 = inter.Attribute1;
        var a2 = inter.Attribute2;

        List<string> list1 = new List<string>();

        switch (modelinfo.AttributeCodingMethods[a1])
        {
          case AttributeCodingMethod.PartWorth:
            for (int j = 0; j < modelinfo[a1].Count; j++)
              list1.Add(modelinfo[a1][j].Label);
            break;
          case AttributeCodingMethod.UserSpecified:
          case AttributeCodingMethod.Piecewise:
            throw new System.NotImplementedException();
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
            list1.Add(modelinfo[a1].Label);
            break;
          case AttributeCodingMethod.Excluded:
            break;
        }

        List<string> list2 = new List<string>();

        switch (modelinfo.AttributeCodingMethods[a2])
        {
          case AttributeCodingMethod.PartWorth:
            for (int j = 0; j < modelinfo[a2].Count; j++)
              list2.Add(modelinfo[a2][j].Label);
            break;
          case AttributeCodingMethod.UserSpecified:
          case AttributeCodingMethod.Piecewise:
            throw new System.NotImplementedException();
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
            list2.Add(modelinfo[a2].Label);
            break;
          case AttributeCodingMethod.Excluded:
            break;
        }

        for (int j = 0; j < list1.Count; j++)
          for (int k = 0; k < list2.Count; k++)
            result.Add(string.Format("{0} x {1}", list1[j], list2[k]));
      }

      if (includescreener)
        result.Add("NONE");

      return result;
    }

    /// <summary>
    /// Counts parameters in the same section order as the label methods, but with fuller expansion.
    /// Part-worth and piecewise attributes count all their levels. A Linear, LogLinear or
    /// UserSpecified attribute counts all its levels only when its index equals priceatt, and
    /// otherwise counts one. A priceatt that matches no attribute index, such as -1, leaves every
    /// such attribute at one.
    /// </summary>
    public static int GetAcbcExpandedParameterCount(this IAttributeModel modelinfo, IEnumerable<AcbcOmittedLevelOption> omissions, bool includescreener, int priceatt)
    {
      int Count = 0;

      for (int i = 0; i < modelinfo.Count; i++)
      {
        switch (modelinfo.AttributeCodingMethods[i])
        {
          case AttributeCodingMethod.Excluded:
            break;
          case AttributeCodingMethod.PartWorth:
          case AttributeCodingMethod.Piecewise:
            Count += modelinfo[i].Count;
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
          case AttributeCodingMethod.UserSpecified:
            // For example, a linear price attribute with 5 levels adds 5 here, whereas the label
            // methods give it a single label.
            if (i == priceatt)
              Count += modelinfo[i].Count;
            else
              Count += 1;
            break;
          default:
            break;
        }
      }

      for (int i = 0; i < modelinfo.Interactions.Count; i++)
      {
        var inter = modelinfo.Interactions[i];
        var a1 = inter.Attribute1;
        var a2 = inter.Attribute2;

        // Excluded falls to default and leaves the level count at zero, so an interaction
        // involving an excluded attribute adds nothing.
        int a1levels = 0;

        switch (modelinfo.AttributeCodingMethods[a1])
        {
          case AttributeCodingMethod.PartWorth:
          case AttributeCodingMethod.Piecewise:
            a1levels += modelinfo[a1].Count;
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
          case AttributeCodingMethod.UserSpecified:
            if (a1 == priceatt)
              a1levels += modelinfo[a1].Count;
            else
              a1levels += 1;
            break;
          default:
            break;
        }

        int a2levels = 0;

        switch (modelinfo.AttributeCodingMethods[a2])
        {
          case AttributeCodingMethod.PartWorth:
          case AttributeCodingMethod.Piecewise:
            a2levels += modelinfo[a2].Count;
            break;
          case AttributeCodingMethod.Linear:
          case AttributeCodingMethod.LogLinear:
          case AttributeCodingMethod.UserSpecified:
            if (a2 == priceatt)
              a2levels += modelinfo[a2].Count;
            else
              a2levels += 1;
            break;
          default:
            break;
        }

        // Each interaction adds the product of both sides' counts; a 4-level part-worth attribute
        // crossed with a 5-level price attribute adds 20.
        Count += a1levels * a2levels;
      }

      // Adds one parameter for the screener, matching the "NONE" label in the label methods.
      if (includescreener)
        Count += 1;

      return Count;
    }
  }
}
