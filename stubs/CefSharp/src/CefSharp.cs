// Stand-in for CefSharp's browser interfaces (IWebBrowser, IBrowser, IKeyboardHandler) and key
// event types. A browser, so a plain stand-in: there is no Chromium here, so no browser is ever
// created and no handler is ever called.
using System;

namespace CefSharp
{
    public enum KeyType
    {
        RawKeyDown,
        KeyDown,
        KeyUp,
        Char,
    }

    [Flags]
    public enum CefEventFlags : uint
    {
        None = 0,
        CapsLockOn = 1 << 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3,
        LeftMouseButton = 1 << 4,
        MiddleMouseButton = 1 << 5,
        RightMouseButton = 1 << 6,
        CommandDown = 1 << 7,
        NumLockOn = 1 << 8,
        IsKeyPad = 1 << 9,
        IsLeft = 1 << 10,
        IsRight = 1 << 11,
    }

    public interface IBrowser : IDisposable
    {
    }

    public interface IWebBrowser : IDisposable
    {
        IKeyboardHandler KeyboardHandler { get; set; }
    }

    public interface IKeyboardHandler
    {
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);

        bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
    }

    public static class WebBrowserExtensions
    {
        /// <summary>
        /// Without a browser engine there are no developer tools to show.
        /// </summary>
        public static void ShowDevTools(this IWebBrowser browser)
        {
        }
    }
}
