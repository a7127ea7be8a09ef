using System.Linq;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class HtmlStringHelpers
    {
        /// <summary>
        /// With conditional false the input comes back untouched; otherwise tags, images, scripts,
        /// styles and entities become text and runs of spaces collapse, while the original outer
        /// whitespace is kept.
        /// </summary>
        public static string StripHtml(this string html, bool conditional = true)
        {
            if (!conditional)
                return html;

            // Outer whitespace is saved here because the cleanup at the end trims it, and it is
            // put back last.
            var prefix = "";
            var suffix = "";
           
            // Store leading whitespace characters
            var match = Regex.Match(html, "^(\\s+)");
            if (match.Success)
                prefix = match.Groups[1].Value;

            // Store trailing whitespace characters
            match = Regex.Match(html, "(\\s+)$");
            if (match.Success)
                suffix = match.Groups[1].Value;

            // Strip HTML inside [% %] list item tags
            foreach (Match isTag in Regex.Matches(html, @"\[%(.*?)%\]", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var tag = isTag.Groups[1].Value;

                // Three NUL characters after each "<" inside a [% %] tag stop the tag-stripping
                // pattern from seeing it, since that pattern needs a letter or slash right after
                // "<".
                tag = Regex.Replace(tag, @"<([a-zA-Z\/])", m =>
                {
                    return "<\0\0\0" + m.Groups[1].Value;
                }, RegexOptions.IgnoreCase | RegexOptions.Singleline);

                // Replace the tag
                var r = new Regex(@"\[%(.*?)%\]", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // Count 1 replaces only the first [% %] still unmarked; the "[\0\0\0%" prefix
                // takes it out of the next search, so each pass handles the next tag in order.
                html = r.Replace(html, "[\0\0\0%" + tag + "%]", 1);
            }

            // The bracket markers are removed once every tag is done, but the NULs after "<" stay
            // until tag stripping has finished.
            html = Regex.Replace(html, @"\[\0\0\0%(.*?)%\]", m =>
            {
                return "[%" + m.Groups[1].Value + "%]";
            }, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Strip images to {Graphic: filename} tags
            foreach (Match isImage in Regex.Matches(html, @"<img(.*?)>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var strImage = isImage.Groups[1].Value;
                var strFilename = "";

                // Parse source attribute of img tag
                match = Regex.Match(strImage, @"src\s*=\s*""(.*?)""", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (match.Success)
                {
                    // Reverse the string so that we're searching starting from the end of the img filename
                    // Store the filename without path information
                    match = Regex.Match(new string(match.Groups[1].Value.Reverse().ToArray()), @"(.*?)(?:[\]\\\/]|\z)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

                    if (match.Success)
                        strFilename = new string(match.Groups[1].Value.Reverse().ToArray());
                }

                var imageRegex = new Regex(@"<img(.*?)>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // Like the list-tag loop, each pass replaces the first remaining img, which is the
                // one this iteration parsed.
                html = imageRegex.Replace(html, "{Graphic: " + strFilename + "}", 1);
            }

            // Remove inline JavaScript/CSS
            html = Regex.Replace(html, @"<script(.*?)<\/script>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"<style(.*?)<\/style>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            
            // Remove HTML
            html = Regex.Replace(html, @"<[a-zA-Z\/][^>]*>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Escaped angle brackets are decoded after tag stripping so that text such as
            // "&lt;b&gt;" is kept as visible text and not removed as a tag.
            html = Regex.Replace(html, "&lt;", "<", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, "&gt;", ">", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"&[#\w]+;", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline); // Replace other HTML escape characters with a space
            html = Regex.Replace(html, @"<!--(.*?)-->", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Restore angle brackets inside [% %] list item tags
            html = Regex.Replace(html, @"<\0\0\0([a-zA-Z\/])", m =>
            {
                return "<" + m.Groups[1].Value;
            }, RegexOptions.IgnoreCase | RegexOptions.Singleline);


            // Clean up whitespace
            html = Regex.Replace(html, @" +", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"^\s+", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"\s+$", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            html = Regex.Replace(html, @"\n\s+", "\n", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // Restore leading and trailing whitespace
            html = prefix + html + suffix;

            return html;
        }
    }
}
