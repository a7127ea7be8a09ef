namespace BRASATEC.ZaldeVia.Modules
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Shared.FeatureFlags;

    /// <summary>
    /// Flags accessibility problems in the survey project as project verification
    /// findings.
    ///
    /// These are DIAGNOSTICS ONLY. They change nothing about the survey, because
    /// nothing here can be safely auto-corrected: the correct alt text is the
    /// survey author's knowledge, and the correct focus behaviour depends on the
    /// question type. Every row is an Info finding with manual remediation.
    ///
    /// Gated behind the AccessibilityChecks feature flag.
    /// </summary>
    public static class AccessibilityVerifier
    {
        /// <summary>
        /// Singleline lets [^&gt;]* and other patterns span line breaks inside author-typed tags,
        /// and IgnoreCase makes the [a-z] classes match upper-case tags and attributes.
        /// </summary>
        private const RegexOptions Options =
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        /// <summary>
        /// True only when the feature flag is on.
        /// </summary>
        public static bool IsEnabled => FeatureFlags.IsEnabled("AccessibilityChecks");

        /// <summary>
        /// A project with no browser title ships every page with an empty title.
        /// </summary>
        public static IEnumerable<ErrorQueryResult> VerifyBrowserTitle(string browserTitle, string errorPrefix)
        {
            // Yields nothing when the flag is off or a non-blank title exists; whitespace-only
            // titles are reported as missing.
            if (!IsEnabled || !string.IsNullOrWhiteSpace(browserTitle))
            {
                yield break;
            }

            yield return Info(errorPrefix,
                "No browser title is set, so every page of the survey is delivered with an empty " +
                "title. Screen reader users hear the title first, and it is how a page is identified " +
                "in browser tabs and history. Set Survey Settings | Browser Title. (WCAG 2.4.2 Page " +
                "Titled, Level A)");
        }

        /// <summary>
        /// HTML a survey author typed into a label or question, as opposed to HTML
        /// Lighthouse generated from the question definition.
        /// </summary>
        public static IEnumerable<ErrorQueryResult> VerifyAuthoredHtml(string html, string errorPrefix)
        {
            // Plain text with no tag is skipped before running the other patterns.
            if (!IsEnabled || string.IsNullOrWhiteSpace(html) || !AnyTag.IsMatch(html))
            {
                yield break;
            }

            // Each <img> tag is tested on its own, so an alt on one image does not credit another.
            int imagesWithoutAlt = ImageTag.Matches(html).Cast<Match>().Count(m => !AltAttribute.IsMatch(m.Value));
            if (imagesWithoutAlt > 0)
            {
                yield return Info(errorPrefix,
                    $"{imagesWithoutAlt} image(s) have no alt attribute. Add alt text describing what the " +
                    "image conveys, or alt=\"\" if it is decorative. (WCAG 1.1.1 Non-text Content, Level A)");
            }

            // Inputs with a self-labelling type, an aria-label or aria-labelledby, or an id named
            // by some <label for> are not counted.
            int unlabelledInputs = CountUnlabelledInputs(html);
            if (unlabelledInputs > 0)
            {
                yield return Info(errorPrefix,
                    $"{unlabelledInputs} form input(s) have no associated label. Give each input an id and " +
                    "point a <label for=\"...\"> at it, or add an aria-label. Without one, a screen reader " +
                    "announces the input with no indication of what it is for. (WCAG 1.3.1 and 3.3.2, Level A)");
            }

            // Counts values starting 1-9 with an optional "+"; tabindex="0" and negative values do
            // not match.
            int positiveTabIndexes = PositiveTabIndexAttribute.Matches(html).Count;
            if (positiveTabIndexes > 0)
            {
                yield return Info(errorPrefix,
                    $"{positiveTabIndexes} element(s) use a positive tabindex value. This overrides the " +
                    "natural reading order and is almost always wrong; use tabindex=\"0\" to make an " +
                    "element focusable in place. (WCAG 2.4.3 Focus Order, Level A)");
            }

            int accessKeys = AccessKeyAttribute.Matches(html).Count;
            if (accessKeys > 0)
            {
                yield return Info(errorPrefix,
                    $"{accessKeys} element(s) declare an accesskey. Access keys frequently collide with " +
                    "screen reader and browser shortcuts. (WCAG 2.1.4 Character Key Shortcuts, Level A)");
            }

            // One <track> anywhere in the HTML suppresses this finding for every audio or video
            // element in it.
            if (MediaTag.IsMatch(html) && !TrackTag.IsMatch(html))
            {
                yield return Info(errorPrefix,
                    "Audio or video is embedded with no <track> element. Pre-recorded media needs " +
                    "captions, and video needs an audio description or transcript. " +
                    "(WCAG 1.2.2 and 1.2.3, Level A)");
            }

            // The tag name is lower-cased so the distinct list below groups <DIV> and <div>
            // together.
            var nonInteractiveClickTargets = ClickHandler.Matches(html).Cast<Match>()
                .Select(m => m.Groups["tag"].Value.ToLowerInvariant())
                .Where(tag => !InteractiveTags.Contains(tag))
                .ToList();
            if (nonInteractiveClickTargets.Count > 0)
            {
                // Sorted and de-duplicated only for the message; the count stays the total number
                // of matches, e.g. three <span> and one <div> give "4 element(s)" and "<div>,
                // <span>".
                var distinct = string.Join(", ", nonInteractiveClickTargets.Distinct().OrderBy(t => t)
                    .Select(t => "<" + t + ">"));
                yield return Info(errorPrefix,
                    $"{nonInteractiveClickTargets.Count} element(s) have an onclick handler but cannot " +
                    $"receive keyboard focus ({distinct}). A respondent who cannot use a mouse cannot " +
                    "activate them. Use a <button>, or add tabindex=\"0\", a role, and a key handler. " +
                    "(WCAG 2.1.1 Keyboard, Level A)");
            }
        }

        // An input type that carries its own accessible name, so it needs no label.
        private static readonly HashSet<string> SelfLabellingInputTypes =
            new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
            { "hidden", "submit", "button", "reset", "image" };

        /// <summary>
        /// An input's own text is never checked against a label, so a label that wraps its input
        /// still counts as unlabelled.
        /// </summary>
        private static int CountUnlabelledInputs(string html)
        {
            var labelledIds = LabelTargets(html);
            var unlabelled = 0;

            foreach (Match tag in InputTag.Matches(html))
            {
                Match type = InputType.Match(tag.Value);
                // An input with no type attribute falls through and needs a label, matching the
                // browser default of text.
                if (type.Success && SelfLabellingInputTypes.Contains(type.Groups["type"].Value))
                {
                    continue;
                }
                if (AriaLabel.IsMatch(tag.Value))
                {
                    continue;
                }

                // Only the first id attribute in the tag is used; ids are compared ordinally, so
                // case must match the label's for value.
                Match id = IdAttribute.Match(tag.Value);
                if (id.Success && labelledIds.Contains(id.Groups["id"].Value))
                {
                    continue;
                }

                unlabelled++;
            }

            return unlabelled;
        }

        private static HashSet<string> LabelTargets(string html)
        {
            // A label wrapping its input (implicit association) cannot be matched
            // reliably with a regex around nested markup, so only the explicit
            // <label for="..."> form is credited. That never under-reports for the
            // common case and a label missed this way is a false positive, not a
            // false negative.
            var targets = new HashSet<string>(System.StringComparer.Ordinal);
            // Every for value in the HTML counts, whether or not an element with that id exists.
            foreach (Match label in Regex.Matches(html, LabelForAttribute, Options))
            {
                targets.Add(label.Groups["for"].Value);
            }

            return targets;
        }

        /// <summary>
        /// The captured value stops at a quote, whitespace or "&gt;", so for="a b" credits only
        /// "a".
        /// </summary>
        private const string LabelForAttribute =
            "<label\\b[^>]*\\bfor\\s*=\\s*[\"']?(?<for>[^\"'\\s>]+)";

        /// <summary>
        /// Every finding is Info severity, and the message is prefixed with errorPrefix and
        /// "Accessibility - ".
        /// </summary>
        private static ErrorQueryResult Info(string errorPrefix, string message)
            => new ErrorQueryResult(ErrorQueryResultType.Info, errorPrefix + "Accessibility - " + message);

        private static readonly Regex ImageTag = new Regex("<img\\b[^>]*>", Options);
        /// <summary>
        /// Any alt attribute satisfies the check, including alt="" for decorative images.
        /// </summary>
        private static readonly Regex AltAttribute = new Regex("\\balt\\s*=", Options);
        private static readonly Regex PositiveTabIndexAttribute =
            new Regex("\\btabindex\\s*=\\s*[\"']?\\s*\\+?[1-9]", Options);
        private static readonly Regex AccessKeyAttribute = new Regex("\\baccesskey\\s*=", Options);
        private static readonly Regex MediaTag = new Regex("<(?:video|audio)\\b", Options);
        private static readonly Regex TrackTag = new Regex("<track\\b", Options);
        private static readonly Regex InputTag = new Regex("<(?:input|select|textarea)\\b[^>]*>", Options);
        /// <summary>
        /// Only letters are captured, so a type written with digits or hyphens is cut at the first
        /// non-letter.
        /// </summary>
        private static readonly Regex InputType = new Regex("\\btype\\s*=\\s*[\"']?(?<type>[a-z]+)", Options);
        private static readonly Regex IdAttribute = new Regex("\\bid\\s*=\\s*[\"']?(?<id>[^\"'\\s>]+)", Options);
        private static readonly Regex AriaLabel = new Regex("\\baria-label(?:ledby)?\\s*=", Options);
        /// <summary>
        /// The onclick attribute must sit inside the same tag as the captured name, because
        /// [^&gt;]* cannot cross a "&gt;".
        /// </summary>
        private static readonly Regex ClickHandler = new Regex("<(?<tag>[a-z][a-z0-9]*)\\b[^>]*\\bonclick\\s*=", Options);

        /// <summary>
        /// Matches only when there is something for the other checks to work on.
        /// Skipping plain text speeds the common case.
        /// </summary>
        private static readonly Regex AnyTag = new Regex("<[a-z]", Options);

        // Elements that accept keyboard focus by default and so are fine.
        private static readonly HashSet<string> InteractiveTags =
            new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
            { "a", "button", "input", "select", "textarea", "label", "summary", "details", "option" };
    }
}
