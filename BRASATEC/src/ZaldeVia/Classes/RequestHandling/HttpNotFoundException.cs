/*
 * Signals that a URL could not be reached; it is raised for a 404 response or a failed DNS lookup.
 * Only Url is recorded.
 */
using System;
using System.Runtime.Serialization;
using BRASATEC.ZaldeVia.Classes.RequestHandling;

namespace BRASATEC.ZaldeVia.Classes.RequestHandling
{
	[Serializable]
	public class HttpNotFoundException : Exception
	{
		public HttpNotFoundException(string url)
		{
			Url = url;
		}

		public HttpNotFoundException(string url, Exception inner) : this(url)
		{
		}

		protected HttpNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public string Url { get; set; }
	}
}
