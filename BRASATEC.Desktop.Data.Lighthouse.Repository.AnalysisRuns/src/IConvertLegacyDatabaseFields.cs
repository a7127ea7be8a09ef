/*
 * Declares conversions that turn legacy analysis run fields, given as ints, strings or bytes, into
 * named entries. Most converters yield one key-value pair of strings, a few yield a dictionary,
 * and restart data keeps a byte array value.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    /// <summary>
    /// Convert Legacy Database Analysis Run properties
    /// </summary>
    public interface IConvertLegacyDatabaseFields
    {
        string ConvertAnalysisType(int analysisType);

        /// <summary>
        /// Takes the analysis type along with the settings bytes, so one blob can be read according
        /// to its type, and returns a dictionary because it may yield several entries.
        /// </summary>
        IDictionary<string, string> ConvertBinaryFormat(int analysisType, byte[] settings);
        
        /// <summary>
        /// Returns a dictionary, so a single exercise name can produce more than one entry.
        /// </summary>
        IDictionary<string, string> ConvertExerciseName(string exerciseName);

        KeyValuePair<string, string> ConvertHasNoneParameter(int hasNoneParameter);

        KeyValuePair<string, string> ConvertIncludeImportances(int includeImportances);

        KeyValuePair<string, string> ConvertRespondentCount(int respondentCount);

        KeyValuePair<string, string> ConvertUtilityScalingMethod(int utilScalingMethod);

        KeyValuePair<string, string> ConvertMaxDiffScaling(int maxDiffScaling);

        KeyValuePair<string, string> ConvertMaxDiffAnchoredScaling(int maxDiffAnchoredScaling);

        KeyValuePair<string, string> ConvertMaxDiffExportMissingsAsBlanks(int maxDiffExportMissingsAsBlanks);

        KeyValuePair<string, string> ConvertReasonNeedsRefresh(string reasonNeedsRefresh);

        /// <summary>
        /// The value stays binary rather than being turned into a string like the other single-pair
        /// converters.
        /// </summary>
        KeyValuePair<string, byte[]> ConvertRestartData(byte[] restartData);

        KeyValuePair<string, string> ConvertImportances(string importances);

        /// <summary>
        /// The group is nullable, so implementations must produce a pair even when no group is set.
        /// </summary>
        KeyValuePair<string, string> ConvertLatentClassGroup(int? latentClassGroup);

        /// <summary>
        /// Converts the latent class group membership id to the latent class group membership name.
        /// </summary>
        KeyValuePair<string, string> ConvertLatentClassGroupMembership(int? latentClassGroupMembership);

        KeyValuePair<string, string> ConvertIsMaxDiff(int isMaxDiff);

        /// <summary>
        /// Convert the contents of an analysis run
        /// </summary>
        byte[] ConvertFileContents(byte[] contents);
    }
}
