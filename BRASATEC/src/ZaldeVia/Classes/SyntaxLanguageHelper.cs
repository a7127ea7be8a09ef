using ActiproSoftware.SyntaxEditor;
using System;


namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Static Class used to translate our syntax enums to ActiproLanguage objects.
	/// </summary>
	public static class SyntaxLanguageHelper
	{
		/// <summary>
		/// Converts our custom <see cref="SyntaxLanguage"/> enum to an Actipro SyntaxLanguage object.
		/// </summary>
		/// <param name="language">Language of the enum.</param>
		/// <returns>SyntaxLangauge as an object.</returns>
		public static ActiproSoftware.SyntaxEditor.SyntaxLanguage ConvertLanguageEnumToActiproLanguage(SyntaxLanguage language)
		{
			// Every enum value needs a case here; an unmapped value throws NotImplementedException
			// at runtime rather than falling back to plain text.
			switch (language)
			{
				case SyntaxLanguage.None:
					return ActiproSoftware.SyntaxEditor.SyntaxLanguage.PlainText;
				case SyntaxLanguage.Html:
					// These return shared language instances held by GlobalVariablesSingleton, so
					// editors using the same language share one object.
					return GlobalVariablesSingleton.HtmlLanguage;
				case SyntaxLanguage.JavaScript:
					return GlobalVariablesSingleton.JScriptLanguage;
				case SyntaxLanguage.CalvaVel:
					return GlobalVariablesSingleton.BRASATECScriptLanguage;
				case SyntaxLanguage.DataGenerator:
					return GlobalVariablesSingleton.DGScriptLanguage;
				default:
					throw new NotImplementedException("Implement additional syntax languages.");
			}
		}
	}
}
