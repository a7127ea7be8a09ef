/*
 * Checks two helpers. TryToLong must return a fractional negative value as a double. StripHtml,
 * reached by reflection on its internal type, must turn an image tag into a graphic marker that
 * keeps the file name.
 */
using System;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using Xunit;

namespace Studio.Tests
{
    public class RespondentDataHelpersTests
    {
        [Fact]
        public void ANegativeValueWithAFractionStaysADouble()
        {
            Assert.Equal((ValueType)(-2.5), (-2.5).TryToLong());
        }

        // The helpers are internal; StripHtml is reached through its type.
        [Fact]
        public void AnImageWithAPlainFileNameKeepsItsNameWhenHtmlIsStripped()
        {
            // Passing true makes GetType throw if the type is renamed, instead of returning null.
            var type = typeof(Study).Assembly.GetType("BRASATEC.ZaldeVia.Extensions.HtmlStringHelpers", true);

            var text = (string)type.GetMethod("StripHtml").Invoke(null, new object[] { "<img src=\"logo.png\">", true });

            Assert.Contains("{Graphic: logo.png}", text);
        }
    }
}
