using System.Net;
using Newtonsoft.Json;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Support
{
    /// <summary>
    /// Builds the HTML documents hosted by the support chat WebView: the chat page that loads
    /// the HubSpot conversations widget inline, and a standalone error page.
    /// </summary>
    static class HubSpotChatBot
    {
        /// <summary>The message shown when the chat can't be loaded, by any cause.</summary>
        public const string CouldNotLoadMessage =
            "The support chat couldn't be loaded. Please check your internet connection and try again.";

        /// <summary>
        /// Visual styling shared by the chat document and the standalone error page.
        /// </summary>
        private const string ErrorStyles = @"<style>
		html, body { height: 100%; margin: 0; }
		body { font-family: 'Segoe UI', Tahoma, Arial, sans-serif; color: #4a4a4a; background: #ffffff; }
		.ss-chat-error { display: none; position: fixed; inset: 0; z-index: 10; box-sizing: border-box;
			padding: 24px; flex-direction: column; align-items: center; justify-content: center;
			text-align: center; background: #ffffff; }
		.ss-chat-error h1 { font-size: 16px; font-weight: 600; margin: 0 0 8px; }
		.ss-chat-error p { font-size: 13px; line-height: 1.5; margin: 0; max-width: 280px; }
	</style>";

        /// <summary>
        /// Styling for the chat widget itself: fills the page with the inline chat container.
        /// </summary>
        private const string WidgetStyles = @"<style>
		#ss-chat-root { position: fixed; inset: 0; }
		#hubspot-conversations-inline-parent { width: 100%; height: 100%; }
		#hubspot-conversations-inline-iframe { width: 100%; height: 100%; border: none; }
	</style>";

        /// <summary>
        /// Styles the loading indicator that fills the pane until the widget renders.
        /// </summary>
        private const string LoadingStyles = @"<style>
		.ss-chat-loading { display: flex; position: fixed; inset: 0; z-index: 5; box-sizing: border-box;
			padding: 24px; flex-direction: column; align-items: center; justify-content: center;
			text-align: center; background: #ffffff; }
		.ss-chat-loading p { font-size: 13px; color: #4a4a4a; margin: 16px 0 0; }
		.ss-chat-spinner { width: 32px; height: 32px; border-radius: 50%;
			border: 3px solid #e6e6e6; border-top-color: #6b6b6b;
			animation: ss-chat-spin 0.8s linear infinite; }
		@keyframes ss-chat-spin { to { transform: rotate(360deg); } }
	</style>";

        /// <summary>The spinner and message shown while the chat widget is loading.</summary>
        private const string LoadingMarkup = @"<div id=""ss-chat-loading"" class=""ss-chat-loading"" role=""status"">
		<div class=""ss-chat-spinner"" aria-hidden=""true""></div>
		<p>Loading support chat&hellip;</p>
	</div>";

        /// <summary>Builds the document for the support chat WebView.</summary>
        public static string BuildHostHtml(string portalId)
        {
            // The error page starts hidden and is revealed if the loader script fails to load or
            // the widget never renders into the inline container within the timeouts.
            var html = @"<!DOCTYPE html>
<html lang=""en"">
<head>
	<meta charset=""utf-8"" />
	<meta name=""viewport"" content=""width=device-width, initial-scale=1"" />
	<title>Northwind Support</title>
	" + ErrorStyles + @"
	" + WidgetStyles + @"
	" + LoadingStyles + @"
</head>
<body>
	" + ErrorMarkup(CouldNotLoadMessage) + @"
	" + LoadingMarkup + @"
	<div id=""ss-chat-root""></div>
	<script type=""text/javascript"">
		(function () {
			var loaded = false;
			// Hide the loading indicator, done once the widget renders or an error replaces it.
			function hideLoading() {
				var el = document.getElementById('ss-chat-loading');
				if (el) { el.style.display = 'none'; }
			}
			// force=true reveals the message even after the loader script itself loaded, which is the
			// case when the widget initializes cleanly but never renders into the inline container.
			function showError(force) {
				if (loaded && !force) { return; }
				hideLoading();
				var el = document.getElementById('ss-chat-error');
				if (el) { el.style.display = 'flex'; }
			}

			// Render the chat inline (filling #ss-chat-root) rather than as a floating widget with a
			// launcher. This is HubSpot's supported inline embed mode; in it the widget stays open
			// with no launcher. The identification settings created by the document-created script
			// are preserved and merged with these.
			window.hsConversationsSettings = window.hsConversationsSettings || {};
			window.hsConversationsSettings.inlineEmbedSelector = '#ss-chat-root';
			window.hsConversationsSettings.enableWidgetCookieBanner = true;

			// Make sure the widget loads into the inline container once it is ready, and verify it
			// actually rendered. HubSpot's loader can fire ready and still inject nothing when no
			// chatflow targets the current URL or the visitor identification token is rejected; those
			// leave the pane silently blank, so show the fallback message.
			window.hsConversationsOnReady = [function () {
				try {
					var widget = window.HubSpotConversations && window.HubSpotConversations.widget;
					if (widget && widget.status && !widget.status().loaded) { widget.load(); }
				} catch (e) {}

				// Poll for the inline iframe so the loading indicator is hidden the moment the widget
				// renders; if it never renders within the timeout, show the fallback message instead.
				var waited = 0;
				var pollInterval = 250;
				var maxWait = 5000;
				var poll = setInterval(function () {
					var iframe = document.querySelector('#ss-chat-root #hubspot-conversations-inline-iframe');
					if (iframe) {
						clearInterval(poll);
						hideLoading();
						return;
					}
					waited += pollInterval;
					if (waited >= maxWait) {
						clearInterval(poll);
						showError(true);
					}
				}, pollInterval);
			}];

			// Load the HubSpot tracking code. An explicit https scheme is used (rather than the
			// protocol-relative form from the standard embed) because this document is loaded
			// without an http(s) origin.
			var loader = document.createElement('script');
			loader.type = 'text/javascript';
			loader.id = 'hs-script-loader';
			loader.async = true;
			loader.defer = true;
			loader.src = 'https://js.hs-scripts.com/" + portalId + @".js';
			loader.onload = function () { loaded = true; };
			loader.onerror = function () { showError(); };
			document.body.appendChild(loader);

			// Final safety net in case the script stalls or the conversations 'ready' callback never
			// fires: if the widget still has not rendered by now, stop the loading indicator and show
			// the fallback message.
			setTimeout(function () {
				var iframe = document.querySelector('#ss-chat-root #hubspot-conversations-inline-iframe');
				if (!iframe) { showError(true); }
			}, 15000);
		})();
	</script>
</body>
</html>";
            // portalId is concatenated into the script URL without escaping, so it must be a plain
            // identifier.
            return html;
        }

        /// <summary>Builds the standalone error document.</summary>
        public static string BuildErrorHtml(string message)
        {
            var html = "<!DOCTYPE html>\n"
                + "<html lang=\"en\">\n"
                + "<head>\n"
                + "	<meta charset=\"utf-8\" />\n"
                + "	<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />\n"
                + "	<title>Northwind Support</title>\n"
                + $"	{ErrorStyles}\n"
                + "</head>\n"
                + "<body>\n"
                + $"	{ErrorMarkup(message, true)}\n"
                + "</body>\n"
                + "</html>";
            return html;
        }

        /// <summary>
        /// The script defining window.hsConversationsSettings with the visitor identification
        /// email and token, or the loadImmediately-only settings when either is missing.
        /// </summary>
        public static string BuildIdentificationScript(string email, string token)
        {
            // If either the email or the token is missing, identification is dropped entirely and
            // the widget loads anonymously.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(token))
            {
                return "window.hsConversationsSettings = { loadImmediately: true };";
            }

            // JsonConvert.ToString produces quoted, escaped JavaScript string literals, so quotes
            // or newlines in the values cannot break the script.
            var emailLiteral = JsonConvert.ToString(email);
            var tokenLiteral = JsonConvert.ToString(token);
            return "window.hsConversationsSettings = {\n"
                + "	loadImmediately: true,\n"
                + $"	identificationEmail: {emailLiteral},\n"
                + $"	identificationToken: {tokenLiteral}\n"
                + "};";
        }

        /// <summary>
        /// The markup for the unavailability page. It starts visible when it is the whole
        /// document (the standalone error page); the chat document embeds it hidden instead.
        /// </summary>
        private static string ErrorMarkup(string message, bool visible = false)
        {
            // Encode rather than inserting the message directly into the document.
            var encoded = WebUtility.HtmlEncode(message);
            // The default is hidden, because the chat document shows this block only through its
            // script; the CSS class starts with display none.
            var displayStyle = visible ? " style=\"display:flex;\"" : string.Empty;
            var markup = @"<div id=""ss-chat-error"" class=""ss-chat-error""" + displayStyle + @">
		<h1>Support chat unavailable</h1>
		<p>" + encoded + @"</p>
	</div>";
            return markup;
        }
    }
}
