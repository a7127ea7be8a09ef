/*
 * Abstracts a translation file: source and target language, study name, Load and Save by file name
 * returning a bool, and translation units keyed by id, each returned as a string array.
 * PromptOnLanguageConflicts and LanguageConflictChoice, a Windows Forms DialogResult, govern
 * language conflicts.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ILanguageFile
    {
        string SourceLanguage { get; set; }
        string TargetLanguage { get; set; }
        string StudyName { get; set; }
        bool PromptOnLanguageConflicts { get; set; }
        DialogResult LanguageConflictChoice { get; set; }
        bool Load(string fileName);
        bool Save(string fileName);
        ISet<string> GetTargetLanguages();
        void FinalizeTranslationUnits();
        void AddTranslationUnit(string translationId, string value);
        bool TranslationUnitExists(string translationId);
        string[] GetTranslationUnitIds();
        string[] GetTranslationUnit(string translationId);
    }
}
