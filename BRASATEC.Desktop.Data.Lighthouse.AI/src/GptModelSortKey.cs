/*
 * Splits a model id of the form family-version[-tail] into typed fields. Parse matches RootRegex,
 * then VersionRegex on the version, then ParseTail, which splits the tail into a specialty and
 * either a yyyy-MM-dd release date or a four-digit release code. Any mismatch produces an instance
 * with IsValid false, empty strings and zeros, while still keeping OriginalId. For example,
 * "gpt-3.5-turbo-0125" gives family "gpt", major 3, minor 5, specialty "turbo" and release code
 * "0125".
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace BRASATEC.Desktop.Data.Lighthouse.AI
{
	internal sealed class GptModelSortKey
	{
		#region Constructors

		private GptModelSortKey(string originalId, bool isValid, string family, int major, int minor,
			string qualifier, string specialty, DateTime? releaseDate, string releaseCode)
		{
			// Null inputs are normalized to empty strings, so the string properties are never
			// null.
			OriginalId = originalId ?? String.Empty;
			IsValid = isValid;
			Family = family ?? String.Empty;
			Major = major;
			Minor = minor;
			Qualifier = qualifier ?? String.Empty;
			Specialty = specialty ?? String.Empty;
			ReleaseDate = releaseDate;
			ReleaseCode = releaseCode ?? String.Empty;
		} //constructor

		#endregion

		#region Properties

		public string OriginalId { get; private set; }
		public bool IsValid { get; private set; }
		public string Family { get; private set; }
		public int Major { get; private set; }
		public int Minor { get; private set; }
		public string Qualifier { get; private set; }
		public string Specialty { get; private set; }
		public DateTime? ReleaseDate { get; private set; }
		public string ReleaseCode { get; private set; }
		public bool HasReleaseSuffix
		{
			get { return ReleaseDate.HasValue || !String.IsNullOrWhiteSpace(ReleaseCode); }
		} //HasReleaseSuffix

		#endregion

		#region Methods

		public static GptModelSortKey Parse(string modelId)
		{
			if (String.IsNullOrWhiteSpace(modelId))
				return CreateInvalid(modelId);

			// The family must be letters only and be followed by a hyphen and a version that
			// starts with a digit; "gpt4" fails this match and is invalid.
			Match rootMatch = RootRegex.Match(modelId);

			if (!rootMatch.Success)
				return CreateInvalid(modelId);

			string family = rootMatch.Groups["family"].Value;
			string version = rootMatch.Groups["version"].Value;
			string tail = rootMatch.Groups["tail"].Success ? rootMatch.Groups["tail"].Value : String.Empty;

			Match versionMatch = VersionRegex.Match(version);
			if (!versionMatch.Success)
				return CreateInvalid(modelId);

			int major;
			// NumberStyles.None allows digits only, and a value too large for Int32 makes TryParse
			// fail, so the id is marked invalid.
			if (!Int32.TryParse(versionMatch.Groups["major"].Value, NumberStyles.None, CultureInfo.InvariantCulture,
				out major))
			{
				return CreateInvalid(modelId);
			} //if

			int minor = 0;
			// When there is no minor part, it stays 0; for example, "4o" gives major 4, minor 0
			// and qualifier "o".
			if (versionMatch.Groups["minor"].Success &&
				!Int32.TryParse(versionMatch.Groups["minor"].Value, NumberStyles.None, CultureInfo.InvariantCulture,
					out minor))
			{
				return CreateInvalid(modelId);
			} //if

			string qualifier = versionMatch.Groups["qualifier"].Success
				? versionMatch.Groups["qualifier"].Value
				: String.Empty;

			string specialty;
			DateTime? releaseDate;
			string releaseCode;
			ParseTail(tail, out specialty, out releaseDate, out releaseCode);
			return new GptModelSortKey(modelId, true, family, major, minor, qualifier, specialty, releaseDate,
				releaseCode);
		} //Parse

		private static GptModelSortKey CreateInvalid(string modelId)
		{
			return new GptModelSortKey(modelId, false, String.Empty, 0, 0, String.Empty, String.Empty, null,
				String.Empty);
		} //CreateInvalid

		private static void ParseTail(string tail, out string specialty, out DateTime? releaseDate,
			out string releaseCode)
		{
			specialty = String.Empty;
			releaseDate = null;
			releaseCode = String.Empty;

			if (String.IsNullOrWhiteSpace(tail))
				return;

			string[] tailParts = tail.Split(new[] { '-' });
			// A date is recognized only when the last three parts have four, two and two digits;
			// an impossible date such as month 13 falls through to the code check below.
			if ((tailParts.Length >= 3) && IsFourDigitNumber(tailParts[tailParts.Length - 3]) &&
				IsTwoDigitNumber(tailParts[tailParts.Length - 2]) &&
				IsTwoDigitNumber(tailParts[tailParts.Length - 1]))
			{
				string dateText = tailParts[tailParts.Length - 3] + "-" + tailParts[tailParts.Length - 2] + "-" +
					tailParts[tailParts.Length - 1];
				DateTime parsedDate;
				if (DateTime.TryParseExact(dateText, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None,
					out parsedDate))
				{
					// Everything before the date becomes the specialty, which is empty when the
					// tail is only the date.
					specialty = String.Join("-", tailParts.Take(tailParts.Length - 3));
					releaseDate = parsedDate.Date;
					return;
				} //if
			} //if

			string lastPart = tailParts[tailParts.Length - 1];
			// For example, the tail "turbo-0125" gives specialty "turbo" and code "0125".
			if (FourDigitCodeRegex.IsMatch(lastPart))
			{
				specialty = String.Join("-", tailParts.Take(tailParts.Length - 1));
				releaseCode = lastPart;
				return;
			} //if

			// Without a date or code suffix, the whole tail is the specialty.
			specialty = tail;
		} //ParseTail

		private static bool IsFourDigitNumber(string text)
		{
			return (text != null) && (text.Length == 4) && text.All(Char.IsDigit);
		} //IsFourDigitNumber

		private static bool IsTwoDigitNumber(string text)
		{
			return (text != null) && (text.Length == 2) && text.All(Char.IsDigit);
		} //IsTwoDigitNumber

		#endregion

		#region Attributes

		private static readonly Regex RootRegex = new Regex(
			@"^(?<family>[A-Za-z]+)-(?<version>\d+(?:\.\d+)?[A-Za-z]*)(?:-(?<tail>.+))?$",
			RegexOptions.Compiled | RegexOptions.CultureInvariant);

		private static readonly Regex VersionRegex = new Regex(
			@"^(?<major>\d+)(?:\.(?<minor>\d+))?(?<qualifier>[A-Za-z]+)?$",
			RegexOptions.Compiled | RegexOptions.CultureInvariant);

		private static readonly Regex FourDigitCodeRegex = new Regex(@"^\d{4}$",
			RegexOptions.Compiled | RegexOptions.CultureInvariant);

		#endregion
	}
}
