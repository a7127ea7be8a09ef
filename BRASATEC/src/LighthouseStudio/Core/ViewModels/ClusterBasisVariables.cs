/*
 * Helpers for choosing cluster basis variables: a list of the project's non-system column names,
 * and a function that tells whether a label is categorical.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal static class ClusterBasisVariables
    {
        public static System.Func<string, bool> BuildIsCategoricalResolver(ILighthouseProject lighthouseProject)
        {
            // The data info is read once, so the returned function keeps using this snapshot.
            var dataInfoDictionary = lighthouseProject.DataManager.GetDataInfo();
            return label =>
            {
                if (dataInfoDictionary.TryGetValue(label, out var info))
                {
                    // A label counts as categorical only if its owner returns at least one value
                    // label. An unknown label, a null owner or an empty result gives false.
                    var valueLabels = info.Owner?.GetValueLabels(lighthouseProject, label);
                    return valueLabels is not null && valueLabels.Count > 0;
                }
                return false;
            };
        }

        public static IReadOnlyList<string> GetCandidates(ILighthouseProject lighthouseProject)
        {
            return lighthouseProject.DataManager.Columns
                .Where(x => !x.IsSystemVariable(true))
                .Select(x => x.ColumnName)
                .ToList();
        }
    }
}
