/*
 * Returns the first run of three underscore-separated digit groups, for example "setup_9_14_2"
 * gives "9_14_2", or null when there is none.
 */
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Extensions
{
	static class StringExtensions
	{
		public static string ExtractLighthouseStudioVersionFromFileName(this string fileName)
		{
			var match = Regex.Match(fileName, "\\d+_\\d+_\\d+");
			if (match.Success)
			{
				return match.Value;
			}
			return null;
		}
	}
}
