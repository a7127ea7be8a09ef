/*
 * Converts alternative-specific rules between the stored model, which uses 0-based attribute
 * indices, and the rule info and view model used for editing, which use 1-based ones. ToRuleInfo
 * and the info-based ToModel shift indices in opposite directions. ToViewModel builds on
 * ToRuleInfo, and the view-model ToModel goes back through a rule info.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes;

public static class AlternativeSpecificExtensions
{
  public static AltSpecRulesViewModel ToViewModel(
    this AlternativeSpecificRulesModel alternativeSpecificRulesModel,
    IAttributeTable attributeInfo,
    System.Action dirtyAction = null,
    IEnumerable<int> excludedAttributes = null)
  {
    // The first argument is null and the dialog service comes from the application singleton, so
    // that singleton must be set up before this call.
    return AltSpecRulesViewModel.Create(
      null,
      ToRuleInfo(alternativeSpecificRulesModel),
      attributeInfo,
      LighthouseApplicationSingleton.Instance.DialogService,
      dirtyAction,
      excludedAttributes);
  }

  public static AlternativeSpecificRuleInfo ToRuleInfo(
    this AlternativeSpecificRulesModel alternativeSpecificRulesModel)
  {
    var ruleInfo = new AlternativeSpecificRuleInfo();
    foreach (var attributeRuleModel in alternativeSpecificRulesModel.AttributeRules)
    {
      ruleInfo.Add(new AlternativeSpecificRule
      {
        // Model is 0-based, info is 1-based
        PrimaryAttribute = attributeRuleModel.PrimaryAttributeIndex + 1,
        ConditionalAttsByLevel = new SortedDictionary<int, SortedSet<int>>(
          attributeRuleModel.LevelRules
            .Select((levelRule, i) => new {levelRule, i})
            .ToDictionary(levelRuleAndIndex => levelRuleAndIndex.i + 1,
              levelRuleAndIndex => new SortedSet<int>(levelRuleAndIndex.levelRule
                .ConditionalAttributeIds
                .Select(x => x + 1))))
      });
    }

    return ruleInfo;
  }

  public static AlternativeSpecificRulesModel ToModel(
    this AltSpecRulesViewModel altSpecRulesViewModel,
    IAttributeTable attributeInfo)
  {
    // The view model writes its rules into an empty rule info, which is then shifted back to
    // 0-based indices.
    IAlternativeSpecificRuleInfo ruleInfo = new AlternativeSpecificRuleInfo();
    altSpecRulesViewModel.ToModel(ruleInfo);
    return ToModel(ruleInfo);
  }

  public static AlternativeSpecificRulesModel ToModel(this IAlternativeSpecificRuleInfo ruleInfo)
  {
    return new AlternativeSpecificRulesModel
    {
      AttributeRules = ruleInfo.Select(rule => new AttributeRuleModel
      {
        PrimaryAttributeIndex = rule.PrimaryAttribute - 1,
        LevelRules = rule.ConditionalAttsByLevel.Select(kvp => new LevelRuleModel
        {
          ConditionalAttributeIds = kvp.Value.Select(x => x - 1).ToList()
        }).ToList()
      }).ToList()
    };
  }
}
