using BRASATEC.Analysis.Conjoint.Core;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// One respondent's utilities (or one draw of them) and their fit.
    /// </summary>
    public class UtilityRecord
    {
        public string ID { get; set; }

        public double UtilityFit { get; set; }

        public double[] Utilities { get; set; }
    }

    /// <summary>
    /// The draws of respondents' utilities, by respondent and draw index.
    /// </summary>
    public interface IUtilityDraws
    {
        int RespondentCount { get; }

        int DrawCount { get; }

        int UtilityCount { get; }

        UtilityRecord GetDraw(int iRespondent, int iDraw);
    }

    /// <summary>
    /// Respondents' utilities by respondent ID.
    /// </summary>
    public interface IIndividualUtilities
    {
        int RespondentCount { get; }

        /// <summary>
        /// Null when no respondent of that ID is held.
        /// </summary>
        UtilityRecord GetRespondent(string id);
    }

    /// <summary>
    /// A utility source that knows the attribute model its utilities were estimated on.
    /// </summary>
    public interface IUtilityAttributeModelProvider
    {
        bool ContainsNoneParameter { get; }

        IAttributeModel GetAttributeModel();
    }

    public static class UtilityExtensions
    {
        /// <summary>
        /// Expanded (one per level) utilities back to the effects-coded parameters.
        /// </summary>
        public static double[] Compress(this double[] utilities, IAttributeModel model, bool hasNone)
        {
            return EffectsCodingHelpers.Compress(utilities, model, hasNone);
        }
    }
}
