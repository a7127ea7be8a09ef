/*
 * Holds English messages for accessibility checks, a shared Prefix, and format strings whose
 * placeholders take counts of offending elements.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class AccessibilityVerifyStrings
    {
        /// <summary>
        /// Prefix ends with a space after the dash, so text placed after it needs no leading space.
        /// </summary>
        public const string Prefix = "Accessibility - ";

        /// <summary>
        /// This message and MediaWithoutCaptions have no placeholders, so they can be used without
        /// string.Format.
        /// </summary>
        public const string BrowserTitleEmpty = "No browser title is set, so every page of the survey is delivered with an empty title. Screen reader users hear the title first, and it is how a page is identified in browser tabs and history. Set Survey Settings | Browser Title. (WCAG 2.4.2 Page Titled, Level A)";

        /// <summary>
        /// Takes one argument for {0}. If it is not passed through string.Format, the braces appear
        /// literally.
        /// </summary>
        public const string ImageWithoutAlt = "{0} image(s) have no alt attribute. Add alt text describing what the image conveys, or alt=\"\" if it is decorative. (WCAG 1.1.1 Non-text Content, Level A)";

        public const string InputWithoutLabel = "{0} form input(s) have no associated label. Give each input an id and point a <label for=\"...\"> at it, or add an aria-label. Without one, a screen reader announces the input with no indication of what it is for. (WCAG 1.3.1 and 3.3.2, Level A)";

        public const string PositiveTabIndex = "{0} element(s) use a positive tabindex value. This overrides the natural reading order and is almost always wrong; use tabindex=\"0\" to make an element focusable in place. (WCAG 2.4.3 Focus Order, Level A)";

        public const string AccessKey = "{0} element(s) declare an accesskey. Access keys frequently collide with screen reader and browser shortcuts. (WCAG 2.1.4 Character Key Shortcuts, Level A)";

        public const string MediaWithoutCaptions = "Audio or video is embedded with no <track> element. Pre-recorded media needs captions, and video needs an audio description or transcript. (WCAG 1.2.2 and 1.2.3, Level A)";

        /// <summary>
        /// This is the only message with two placeholders. Calling string.Format with fewer than
        /// two arguments throws FormatException.
        /// </summary>
        public const string ClickOnNonInteractiveElement = "{0} element(s) have an onclick handler but cannot receive keyboard focus ({1}). A respondent who cannot use a mouse cannot activate them. Use a <button>, or add tabindex=\"0\", a role, and a key handler. (WCAG 2.1.1 Keyboard, Level A)";
    }
}
