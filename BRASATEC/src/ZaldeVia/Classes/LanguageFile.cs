using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Load fills per-language units, and FinalizeTranslationUnits must run afterwards to bring
    /// translationUnits back for TargetLanguage.
    /// </summary>
    public abstract class LanguageFile<TDocType> : ILanguageFile
	{
		#region Fields
		/// <summary>
		/// Storage for translation units that have been loaded from language file.
		/// Key is translation ID.  Value is source language string at [0], target language string at [1].
		/// </summary>
		protected Dictionary<string, string[]> translationUnits;

        /// <summary>
        /// TranslationUnits and their source/target columns that will be
        /// selectively imported.
        /// Key is translationID. Value is a dictionary of languages and their corresponding Source and Target translations.
        /// </summary>
        private Dictionary<string, IDictionary<string, string[]>> translationUnitLanguages;

        protected const string idHeaderText = "Id";

        protected const string sourceHeaderPrefix = "Source:";
        protected const string targetHeaderPrefix = "Target:";
		#endregion

		#region Lifecycle
		protected LanguageFile()
			: base()
		{
			this.translationUnits = new Dictionary<string, string[]>();
            this.SourceLanguage = "";
            this.TargetLanguage = "";
            this.StudyName = "";
            this.PromptOnLanguageConflicts = true;
        }
        #endregion

		#region Members
        public DialogResult LanguageConflictChoice { get; set; }
        public bool PromptOnLanguageConflicts { get; set; }

        /// <summary>
        /// Source language for all translation units loaded or to be saved to file.
        /// </summary>
        public string SourceLanguage { get; set; }

		/// <summary>
		/// StudyName for the Excel Workbook name
		/// </summary>
		public string StudyName { get; set; }

		/// <summary>
		/// Target language for all translation units loaded or to be saved to file.
		/// </summary>
		public string TargetLanguage { get; set; }
		#endregion

		#region Standard Translation Unit Dictionary
		/// <summary>
		/// Add a translation unit to the list.
		/// </summary>
		/// <param name="translationId">Translation ID.</param>
		/// <param name="value">Source language.  Target language is set empty.</param>
		public virtual void AddTranslationUnit(string translationId, string value)
		{
			// Dictionary.Add throws on a duplicate id.
			translationUnits.Add(translationId, new string[] { value, "" });
		}

		/// <summary>
		/// Return true if specified translationID exists in the list.
		/// </summary>
		/// <param name="translationId">Translation ID (unique).</param>
		public virtual bool TranslationUnitExists(string translationId)
		{
			return translationUnits.ContainsKey(translationId);
		}

		/// <summary>
		/// Gets a string pair corresponding to one translation unit.  String is 
		/// an array of 2 where the first is the source language and the second
		/// is the target language.
		/// </summary>
		/// <param name="translationId">Translation ID</param>
		/// <returns>String[] of 2 strings.  Source language is first, Target language is second.</returns>
		public virtual string[] GetTranslationUnit(string translationId)
		{
			// Throws KeyNotFoundException for an unknown id.
			return translationUnits[translationId];
		}

		/// <returns>All translation ids, strings in an array.</returns>
		public virtual string[] GetTranslationUnitIds()
		{
			return translationUnits.Keys.ToArray<string>();
		}
        #endregion

        #region Load language file
        public bool Load(string fileName)
        {
            if (!FetchDocument(fileName, out TDocType document, out string errorMessage))
            {
                Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                return false;
            }

            if (!ValidateDocument(fileName, document, out errorMessage))
            {
                Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error);
                return false;
            }

            // Units are cleared only after fetching and validation pass, so a failed load leaves
            // the earlier units in place.
            translationUnits.Clear();

            this.translationUnitLanguages = new Dictionary<string, IDictionary<string, string[]>>();

            var success = ReadTranslationUnits(document, this.translationUnitLanguages);

            return success;
        }

        protected abstract bool FetchDocument(string fileName, out TDocType document, out string errorMessage);
        protected abstract bool ValidateDocument(string fileName, TDocType document, out string errorMessage);
        protected abstract bool ReadTranslationUnits(TDocType document, IDictionary<string, IDictionary<string, string[]>> translationUnitLanguages);

        #endregion

        /// <summary>
        /// Throws NullReferenceException if called before Load, because the per-language map is
        /// created there.
        /// </summary>
        public ISet<string> GetTargetLanguages()
        {
            return new HashSet<string>(this.translationUnitLanguages.Values.SelectMany(v => v.Keys));
        }

        /// <summary>
        /// Ids that have no entry for TargetLanguage get two empty strings instead of being
        /// dropped.
        /// </summary>
        public void FinalizeTranslationUnits()
        {
            this.translationUnits = this.translationUnitLanguages.ToDictionary(
                k => k.Key,
                v => v.Value.Where(vk => vk.Key == TargetLanguage).Select(vv => vv.Value).SingleOrDefault() ?? new string[] { "", "" });
        }

        #region Save language file
        public abstract bool Save(string fileName);
		#endregion
	}
}
