namespace BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions
{
    /// <summary>
    /// Store of each respondent's fit and utilities, by respondent index.
    /// </summary>
    public interface IRespondentUtilities
    {
        /// <summary>
        /// Copies the stored fit and utilities of respondent idx into fit and utilities.
        /// </summary>
        void Get(int idx, ref double fit, ref double[] utilities);

        /// <summary>
        /// Stores the fit and utilities of respondent idx.
        /// </summary>
        void Set(int idx, double fit, double[] utilities);
    }
}
