/*
 * Each enum is wrapped in a static class, so values read as ESymbolUse.Enum.UPLOAD; the study type
 * UNDEFINED is -1.
 */
namespace BRASATEC.ZaldeVia.Modules
{
	public static class ESymbolUse
	{
		public enum Enum
		{
			UPLOAD,
			ACCUMULATE,
			DATAGENERATOR,
			EXPORT,
			ANALYSIS,
		}
	}

	public static class EStudyType
	{
		public enum Enum
		{
			UNDEFINED = -1,
			GENERAL = 0,
			ACA = 1,
			CBC = 2,
			CVA = 3,
		}
	}
}
