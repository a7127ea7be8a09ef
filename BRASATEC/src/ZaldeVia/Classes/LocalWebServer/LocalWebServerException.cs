/*
 * Gives failures in starting the local web server their own type; the factory wraps other startup
 * errors in it and rethrows its own port errors unwrapped.
 */
using System;
using System.Runtime.Serialization;

namespace BRASATEC.ZaldeVia.Classes.LocalWebServer
{
	[Serializable]
	public class LocalWebServerException : Exception
	{
		public LocalWebServerException()
		{
		}

		public LocalWebServerException(string message)
			: base(message)
		{
		}

		public LocalWebServerException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected LocalWebServerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
