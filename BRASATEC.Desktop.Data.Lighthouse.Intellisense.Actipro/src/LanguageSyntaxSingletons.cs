/*
 * Hands out one shared instance of each syntax language, built on first use and reused after that.
 * Each of the five XML-based languages is loaded by LoadLanguageFromXml from the
 * IntellisenseGrammars folder under the application folder. The loaded language is then cast to
 * its concrete class. ExecutionAndPublication lets only one thread run each factory, so concurrent
 * first reads get the same object. The Perl language is not loaded from a file; it is taken from
 * the data generator language's child languages.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    public static class LanguageSyntaxSingletons
    {
        /// <summary>
        /// The direct cast throws InvalidCastException if the grammar file yields a language of
        /// another class.
        /// </summary>
        private static readonly Lazy<LanguageAuthoringNoSystemDynamicSyntaxLanguage> _langAuthNoSystemLanguage = new(() => {
            return (LanguageAuthoringNoSystemDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.LangAuthNoSys.xml");
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<CalvaVelDynamicSyntaxLanguage> _calvaVelLanguage = new(() =>
        {
            return (CalvaVelDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.PSSIScript.xml");
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<HtmlDynamicSyntaxLanguage> _htmlLanguage = new(() =>
        {
            return (HtmlDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.HTML.xml");
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<JScriptDynamicSyntaxLanguage> _javaScriptLanguage = new(() =>
        {
            return (JScriptDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.PJScript.xml");
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<DataGeneratorScriptDynamicSyntaxLanguage> _dataGeneratorLanguage = new(() =>
        {
            return (DataGeneratorScriptDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.DGScript.xml");
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<PerlDynamicSyntaxLanguage> _perlLanguage = new(() =>
        {
            // Reading DataGeneratorLanguage here loads that language first if needed. The Perl
            // object is its registered child, so setting ScriptType also changes the Perl handling
            // inside the data generator language.
            var perlScript = (PerlDynamicSyntaxLanguage)DataGeneratorLanguage.ChildLanguages["Perl"];
            perlScript.ScriptType = PerlDynamicSyntaxLanguage.ScriptWords.DataGenerator;
            return perlScript;
        }, LazyThreadSafetyMode.ExecutionAndPublication);

        public static LanguageAuthoringNoSystemDynamicSyntaxLanguage LangAuthNoSystemLanguage => _langAuthNoSystemLanguage.Value;
        public static CalvaVelDynamicSyntaxLanguage CalvaVelLanguage => _calvaVelLanguage.Value;
        public static HtmlDynamicSyntaxLanguage HtmlLanguage => _htmlLanguage.Value;
        public static JScriptDynamicSyntaxLanguage JavaScriptLanguage => _javaScriptLanguage.Value;
        public static DataGeneratorScriptDynamicSyntaxLanguage DataGeneratorLanguage => _dataGeneratorLanguage.Value;
        public static PerlDynamicSyntaxLanguage PerlLanguage => _perlLanguage.Value;

        private static DynamicOutliningSyntaxLanguage LoadLanguageFromXml(string xmlFile)
        {
            // The editor is created only to parse the grammar; the language is then read back from
            // its document.
            var macroParsingEditor = new SyntaxEditor();
            var applicationFolder = LighthouseApplicationSingleton.Instance.GetApplicationFolder();
            // For example, "ActiproSoftware.HTML.xml" resolves to <application
            // folder>/IntellisenseGrammars/ActiproSoftware.HTML.xml.
            macroParsingEditor.Document.LoadLanguageFromXml(Path.Combine(applicationFolder, "IntellisenseGrammars", xmlFile), 0);
            var dynamicLanguage = macroParsingEditor.Document.Language as DynamicOutliningSyntaxLanguage;
            return dynamicLanguage!;
        }
    }
}
