/*
 * Holds how a study is printed, as a PrintSurveyMethod, along with three path strings. It reads
 * them from any of three stream layouts and always writes the newest one. Versions 1 and 2 store
 * the method as separate format values that Load folds into one PrintSurveyMethod, while version 3
 * stores it by enum name in a settings dictionary.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
	public class PrintStudySettings : ICloneable<PrintStudySettings>, System.ICloneable, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData
	{
		private const int CurrentFileVersion = 3;

		public PrintStudySettings()
		{
			PrintMethod = PrintSurveyMethod.Text;
			Path = string.Empty;
			TextFile = string.Empty;
			GraphicalFile = string.Empty;
		}
		public PrintSurveyMethod PrintMethod { get; set; }
		public string Path { get; set; }
		public string GraphicalFile { get; set; }
		public string TextFile { get; set; }

		public PrintStudySettings Clone()
		{
			return new PrintStudySettings 
			{ 
				PrintMethod = PrintMethod, 
				Path = Path, 
				GraphicalFile = GraphicalFile,
				TextFile = TextFile
			};
		}
		object System.ICloneable.Clone()
		{
			return Clone();
		}

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var readVersion = reader.ReadLineInt32();
			// Versions below 3 are read only if ShouldConvert agrees, and versions the switch does
			// not list throw InvalidFileVersionException.
			if (readVersion < CurrentFileVersion && !reader.ShouldConvert())
				throw new ProjectConversionCanceledException();

			switch (readVersion)
			{
				case 3:
					new System.Action(() =>
					{
						var settings = reader.ReadSettingsDictionary();
						// A null dictionary leaves the constructor defaults, or any earlier
						// values, in place. A missing key falls back to the default passed to
						// GetValueAsType.
						if (settings != null)
						{
							PrintMethod = settings.GetValueAsType("PrintMethod", PrintSurveyMethod.Text.ToString()).FromString<PrintSurveyMethod>();
							Path = settings.GetValueAsType("Path", string.Empty);
							TextFile = settings.GetValueAsType("TextFile", string.Empty);
							GraphicalFile = settings.GetValueAsType("GraphicalFile", string.Empty);
						}
					})();
					break;
				case 2:
					new System.Action(() =>
					{
						var settings = reader.ReadSettingsDictionary();
						if (settings != null)
						{
							var lastMethod = settings.GetValueAsType("PrintMethod", PrintSurveyMethod.Text.ToString());
							var lastGraphicalType = settings.GetValueAsType("GraphicalType", "PDF");

							// Any stored method other than "Text" becomes Html when GraphicalType
							// is "HTML" and Pdf otherwise. A missing GraphicalType counts as
							// "PDF". Example: a missing method defaults to "Text", which gives
							// Text whatever the type.
							if (lastMethod == "Text")
								PrintMethod = PrintSurveyMethod.Text;
							else if (lastGraphicalType == "HTML")
								PrintMethod = PrintSurveyMethod.Html;
							else
								PrintMethod = PrintSurveyMethod.Pdf;

							Path = settings.GetValueAsType("Path", string.Empty);
							TextFile = settings.GetValueAsType("TextFile", string.Empty);
							GraphicalFile = settings.GetValueAsType("GraphicalFile", string.Empty);
						}
					})();
					break;
				case 1:
					new System.Action(() =>
					{
						// Version 1 is positional: a boolean and the third integer are read and
						// dropped so that the following lines line up. A printFormat of 0 gives
						// Text; otherwise a graphicalPrintType of 1 gives Html and any other value
						// gives Pdf.
						reader.ReadLineBoolean();
						var printFormat = reader.ReadLineInt32();
						reader.ReadLineInt32();
						var graphicalPrintType = reader.ReadLineInt32();

						if (printFormat == 0)
							PrintMethod = PrintSurveyMethod.Text;
						else if (graphicalPrintType == 1)
							PrintMethod = PrintSurveyMethod.Html;
						else
							PrintMethod = PrintSurveyMethod.Pdf;

						Path = reader.ReadLine();
						TextFile = reader.ReadLine();
						GraphicalFile = reader.ReadLine();
					})();
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			writer.WriteLine(CurrentFileVersion);
			// Null paths are written as empty strings, so saving and loading again turns null into
			// string.Empty. PrintMethod is stored by name, which the version 3 branch parses back.
			var settings = new Dictionary<string, string>
			{
				["PrintMethod"] = PrintMethod.ToString(),
				["Path"] = Path ?? string.Empty,
				["TextFile"] = TextFile ?? string.Empty,
				["GraphicalFile"] = GraphicalFile ?? string.Empty
			};
			writer.WriteSettingsDictionary(settings);
		}

		// Kept for the session only: the file layout since version 2 no longer stores them.
		public bool AutoOpenFile { get; set; }
		public BRASATEC.ZaldeVia.Modules.EPrintToTextFileType.Enum TextType { get; set; }
	}
}
