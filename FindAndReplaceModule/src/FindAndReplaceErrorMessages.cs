/*
 * Holds the messages the engine throws or returns when its input or search pattern is rejected.
 */
namespace FindAndReplaceModule
{
    public static class FindAndReplaceErrorMessages
    {
        public const string NullFormsSettingsParameterMessage = "Find and Replace Engine cannot be ran with a null parameter.";
        public const string EmptyStringMessage = "Cannot search empty string.";
        public const string InvalidWildcardsMessage = "Invalid wildcards.";
        public const string InvalidRegularExpressionMessage = "Invalid regular expression.";
    }
}
