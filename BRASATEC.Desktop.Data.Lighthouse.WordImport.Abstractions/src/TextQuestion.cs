/*
 * A question kind with no fields beyond the shared Question ones.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class TextQuestion : Question
    {
    }
}
