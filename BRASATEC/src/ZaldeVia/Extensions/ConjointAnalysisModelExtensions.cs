/*
 * Maps one analysis run to the simulator labels it produces, each paired with the latent class
 * group count it stands for. CBC and MaxDiff latent class runs yield one entry per group count in
 * their settings range, while any other run yields a single entry with a null group.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.Collections;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ConjointAnalysisModelExtensions
    {
        // Latent class runs will have labels expanded based on the
        // number of latent class groups.
        public static IDictionary<string, int?> ExpandExerciseLabelsForLatentClass(this IConjointAnalysisModel analysisModel, string exerciseName)
        {
            // Entries are set through the indexer, so a repeated label overwrites instead of
            // throwing.
            var returnValue = new Dictionary<string, int?>();
            if (analysisModel.AnalysisType == AnalysisType.CbcLatentClass)
            {
                // The cast relies on AnalysisType matching the concrete model type; a mismatch
                // throws InvalidCastException.
                var analysisOptions = (CbcExerciseAnalysisModel)analysisModel;
                // Bounds are inclusive; if MinGroups exceeds MaxGroups the result is empty.
                for (int i = analysisOptions.LatentClassSettings.MinGroups; i <= analysisOptions.LatentClassSettings.MaxGroups; i++)
                {
                    // Exercise Ex1, run Main and groups 2 to 3 give "Main - 2 group (Ex1)" mapped
                    // to 2 and "Main - 3 group (Ex1)" mapped to 3.
                    returnValue[ConjointExerciseExtensions.GetExerciseInfoLabel(exerciseName, analysisModel.Name, i)] = i;
                }
            }
            else if (analysisModel.AnalysisType == AnalysisType.MaxDiffLatentClass)
            {
                var analysisOptions = (MaxDiffExerciseAnalysisModel)analysisModel;
                // Same inclusive range as the CBC branch, read from the MaxDiff settings.
                for (int i = analysisOptions.LatentClassSettings.MinGroups; i <= analysisOptions.LatentClassSettings.MaxGroups; i++)
                {
                    returnValue[ConjointExerciseExtensions.GetExerciseInfoLabel(exerciseName, analysisModel.Name, i)] = i;
                }
            }
            else
            {
                // Null group number marks a run without latent classes.
                returnValue[ConjointExerciseExtensions.GetExerciseInfoLabel(exerciseName, analysisModel.Name)] = null;
            }

            return returnValue;
        }
    }
}
