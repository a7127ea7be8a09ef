using CefSharp;

namespace LighthouseStudio.Core.UtilityClasses
{
    /// <summary>
    /// When <c>F12</c> is pressed display the Chromium Developer tools.
    /// </summary>
    public class CefDevToolsKeyboardHandler : IKeyboardHandler
    {
        /// <summary>
        /// Windows virtual key code for F12.
        /// </summary>
        private const int F12 = 123;

        /// <inheritdoc />
        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            // Returning false leaves every key event to the browser's default handling.
            return false;
        }

        /// <inheritdoc />
        public bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey,
                                  ref bool isKeyboardShortcut)
        {
            // Only the initial raw key-down is matched, so the tools open once per press rather
            // than again on the char or key-up events.
            if ((type == KeyType.RawKeyDown) && (windowsKeyCode == F12))
            {
                chromiumWebBrowser.ShowDevTools();
                // Show Dev Tools and mark the event as handled
                return true;
            }

            return false;
        }
    }

}
