/*
 * Supplies four language file extensions as string constants, each with its leading dot.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class LanguageFileExtensions
	{
		public const string Xlf = ".xlf";
		public const string Xliff = ".xliff";
		public const string Xlsx = ".xlsx";
		public const string Csv = ".csv";
	}
}
