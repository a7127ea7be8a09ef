/*
 * Declares the conversions from legacy analysis-database column values to the newer storage form.
 * Most conversions map one integer, string or nullable integer column to a single string key-value
 * pair. The analysis type becomes a string. Binary settings and an exercise name each expand into
 * a dictionary. Restart data stays as bytes under a key, and file contents stay as plain bytes.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    public interface IConvertLegacyAnalysisDatabaseFields
    {
        string ConvertAnalysisType(int analysisType);

        IDictionary<string, string> ConvertBinaryFormat(int analysisType, byte[] settings);

        IDictionary<string, string> ConvertExerciseName(string exerciseName);

        /// <summary>
        /// AddIfNonNullValue skips a returned pair whose Value is null, so a conversion can return
        /// one to leave its key out.
        /// </summary>
        KeyValuePair<string, string> ConvertHasNoneParameter(int hasNoneParameter);

        KeyValuePair<string, string> ConvertIncludeImportances(int includeImportances);

        KeyValuePair<string, string> ConvertRespondentCount(int respondentCount);

        KeyValuePair<string, string> ConvertUtilityScalingMethod(int utilScalingMethod);

        KeyValuePair<string, string> ConvertMaxDiffScaling(int maxDiffScaling);

        KeyValuePair<string, string> ConvertMaxDiffAnchoredScaling(int maxDiffAnchoredScaling);

        KeyValuePair<string, string> ConvertMaxDiffExportMissingsAsBlanks(int maxDiffExportMissingsAsBlanks);

        KeyValuePair<string, string> ConvertReasonNeedsRefresh(string reasonNeedsRefresh);

        KeyValuePair<string, byte[]> ConvertRestartData(byte[] restartData);

        KeyValuePair<string, string> ConvertImportances(string importances);

        KeyValuePair<string, string> ConvertLatentClassGroup(int? latentClassGroup);

        KeyValuePair<string, string> ConvertLatentClassGroupMembership(int? latentClassGroupMembership);

        KeyValuePair<string, string> ConvertIsMaxDiff(int isMaxDiff);

        byte[] ConvertFileContents(byte[] contents);
    }
}
