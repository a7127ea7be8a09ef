namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Sets whether the condition is evaluated before or after the question is shown.
    /// </summary>
    public enum SkipType
    {
        PRE_SKIP, // Evaluate skip conditions then show question and its skip
        POST_SKIP // Show question then evaluate skip conditions (to get a response to test)
    }
}
