/*
 * Text-only question that adds nothing beyond the shared Question members.
 */
namespace BRASATEC.OpenXml.Data
{
    public class TextQuestion : Question
    {
    }
}
