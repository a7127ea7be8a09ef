/*
 * Abstract base for read outcomes, pairing a success flag with error text.
 */
namespace BRASATEC.Files.Readers.Core
{
    public abstract class ReadResult
    {
        public bool Successful { get; set; }
        public string Error { get; set; }
    }
}
