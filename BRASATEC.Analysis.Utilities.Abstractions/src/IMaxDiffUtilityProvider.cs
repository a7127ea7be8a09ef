namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Best-worst scores; whether an anchor item is included decides how the scores may be read.
    /// </summary>
    public interface IMaxDiffUtilityProvider : IUtilityProvider
    {
        /// <summary>
        /// Indicates if MaxDiff utilities include an anchor item.
        /// </summary>
        bool ContainsAnchor { get; }
    }
}
