namespace BRASATEC.Data.IO
{
    /// <summary>
    /// Reads a file token by token (see the reader it extends), opened by name.
    /// </summary>
    public class TokenFileReader : BRASATEC.Files.Readers.TokenFileReader.TokenFileReader
    {
        private TokenFileReader(string strFileName)
            : base(strFileName)
        {
        }

        public static TokenFileReader Open(string strFileName)
        {
            return new TokenFileReader(strFileName);
        }
    }
}
