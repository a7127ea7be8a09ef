/*
 * Sends requests to a MemoryHttpHandler built from the project and an optional document root. Get
 * simply calls Post, which escapes the arguments, blocks until the handler finishes, and copies
 * the status and raw page back. Only a 200 response is parsed into WebPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
	internal class CgiWebDriver : DataGeneratorWebDriver
	{
		readonly MemoryHttpHandler _handler;
		public CgiWebDriver(ILighthouseProject lighthouseProject, string documentroot = null)
		{
			WebPage = new HtmlDocument { OptionOutputAsXml = true };
			UrlArguments = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
			Destination = "";
			StatusDescription = "";
			_handler = new MemoryHttpHandler(lighthouseProject, documentroot);
		}

		/// <summary>
		/// Invoke a Web GET on MemoryHttpHandler
		/// </summary>
		public override void Get()
		{
			Post();
		}

		/// <summary>
		/// Invoke a Web POST on MemoryHttpHandler
		/// </summary>
		public override void Post()
		{
			// Both keys and values pass through Uri.EscapeDataString, so an argument "a b" reaches
			// the handler as "a%20b".
			Dictionary<string, string> rqstargs = new Dictionary<string, string>((UrlArguments.ToDictionary(key => Uri.EscapeDataString(key.Key), value => Uri.EscapeDataString(value.Value))));
			_handler.Invoke(Destination, rqstargs).Wait();

			StatusCode = _handler.StatusCode;
			StatusDescription = _handler.StatusCode.ToString();
			RawWebPage = _handler.WebPage;
			
			if (StatusCode == HttpStatusCode.OK)
			{
				WebPage.LoadHtml(RawWebPage);
			}
			else
			{
				// A non-OK response replaces WebPage with an empty document, so no HTML from an
				// earlier request is left behind.
				WebPage = new HtmlDocument { OptionOutputAsXml = true };
			}
		}
	}
}
