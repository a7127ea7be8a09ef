/*
 * Carries REST call failures. When it is built with a URL and request body, ToString appends them
 * for diagnostics while Message stays unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace BRASATEC.ZaldeVia.Classes.RequestHandling
{
	[Serializable]
	public class RestHandlerException : Exception
	{
		private readonly string requestUrl;
		private readonly string requestBody;
		/// <summary>
		/// Set only by the constructors that take a URL and body; it decides whether ToString adds
		/// them, even when those values are null.
		/// </summary>
		private readonly bool hasRequestInfo;

		public RestHandlerException(string message) : base(message)
		{
			this.hasRequestInfo = false;
		}

		public RestHandlerException(string message, Exception inner) : base(message, inner)
		{
			this.hasRequestInfo = false;
		}

		public RestHandlerException(string message, string requestUrl, string requestBody) : base(message)
		{
			this.requestUrl = requestUrl;
			this.requestBody = requestBody;
			this.hasRequestInfo = true;
		}

		public RestHandlerException(string message, string requestUrl, string requestBody, Exception inner) : base(message, inner)
		{
			this.requestUrl = requestUrl;
			this.requestBody = requestBody;
			this.hasRequestInfo = true;
		}

		protected RestHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override string ToString()
		{
			// The output is the base text, a blank line, then "Requested URL: ..." and "Request
			// body: ..." on separate lines.
			if (this.hasRequestInfo)
			{
				return base.ToString() + Environment.NewLine +
					Environment.NewLine +
					"Requested URL: " + this.requestUrl + Environment.NewLine +
					"Request body: " + this.requestBody;
			}
			return base.ToString();
		}
	}
}
