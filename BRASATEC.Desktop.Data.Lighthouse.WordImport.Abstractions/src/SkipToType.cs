namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Only NAMED_QUESTION uses Skip.To.
    /// </summary>
    public enum SkipToType
    {
        NAMED_QUESTION, // Go to a particular question, destination item property must specify an item name
        NEXT_QUESTION, // Go to the next question after the current question
        END_OF_BLOCK, // Go to the end of the current block
        NEXT_LOOP_ITERATION, // Go to the end of the current loop for the next iterations
        /// <summary>
        /// Go past the end of the current loop.
        /// </summary>
        END_OF_LOOP
    }
}
