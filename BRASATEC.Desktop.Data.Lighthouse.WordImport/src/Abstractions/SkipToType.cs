namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    /// <summary>
    /// Where a skip goes; a skip without any other target set defaults to NamedQuestion.
    /// </summary>
    public enum SkipToType
    {
        //By default NamedQuestion is set to zero because
        //if the skip does not have a dropdown and the name has been set,
        //then that means the type is NamedQuestion because the name only gets set by OpenXmlHelper when no match is found for a skip.
        NamedQuestion = 0,
        NextQuestion = 1,
        EndOfBlock = 2,
        NextLoopIteration = 3,
        EndOfLoop = 4,
    }
}
