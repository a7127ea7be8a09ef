/*
 * Tests whether an HTTP status is 2xx: 204 gives true, 199 and 300 false.
 */
using System.Net;

namespace BRASATEC.ZaldeVia.Classes.RequestHandling
{
	public static class HttpStatusCodeExtensions
	{
		public static bool IsSuccessStatusCode(this HttpStatusCode httpStatusCode)
		{
			return (int)httpStatusCode >= 200 && (int)httpStatusCode <= 299;
		}
	}
}
