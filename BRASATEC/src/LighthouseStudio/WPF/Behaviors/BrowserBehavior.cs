/*
 * Adds an attached Html property to WebBrowser. Each change either navigates to the value as an
 * address or renders it as markup, depending on its prefix.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.WPF.Behaviors
{
    public static class BrowserBehavior
    {
        public static readonly DependencyProperty HtmlProperty =
        DependencyProperty.RegisterAttached(
            "Html", 
            typeof(string), 
            typeof(BrowserBehavior), 
            new FrameworkPropertyMetadata(OnHtmlChanged));
        [System.Windows.AttachedPropertyBrowsableForType(typeof(WebBrowser))]
        public static string GetHtml(WebBrowser d)
        {
            return (string)d.GetValue(HtmlProperty);
        }
        public static void SetHtml(WebBrowser d, string value)
        {
            d.SetValue(HtmlProperty, value);
        }

        static void OnHtmlChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            WebBrowser wb = d as WebBrowser;
            string newString = e.NewValue as string;

            // A null value becomes about:blank, which clears the page.
            newString = newString ?? "about:blank";

            // Only these three prefixes are navigated; any other text, including other web
            // addresses, is passed to NavigateToString and shown as markup.
            if ((newString.StartsWith("http://localhost") || newString.StartsWith("file://")) || newString.StartsWith("about:blank"))
            {
                // The null-conditional call does nothing when the property is set on something
                // other than a WebBrowser.
                wb?.Navigate(new Uri(newString, UriKind.RelativeOrAbsolute));
            }
            else
            {
                wb?.NavigateToString(newString);
            }
        }
    }
}
