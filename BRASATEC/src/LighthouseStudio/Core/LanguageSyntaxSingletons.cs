/*
 * Lazily builds one shared syntax-language object per grammar and caches it for the editors to
 * reuse. Each Lazy field runs its factory once, on the first read of its public property, and
 * ExecutionAndPublication makes other threads wait for that single run rather than build a second
 * copy. Five factories load an XML grammar through LoadLanguageFromXml and cast the result to the
 * expected class. The Perl factory instead takes a child language from the data-generator
 * language, so reading PerlLanguage first also forces the data-generator grammar to load.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.IO;

namespace BRASATEC.LighthouseStudio.Core
{
    public static class LanguageSyntaxSingletons
    {
        /// <summary>
        /// If a factory throws, Lazy caches that exception and rethrows it on every later read, so
        /// a failed grammar load is not retried while the process runs.
        /// </summary>
        private static readonly Lazy<LanguageAuthoringNoSystemDynamicSyntaxLanguage> _langAuthNoSystemLanguage =
            new Lazy<LanguageAuthoringNoSystemDynamicSyntaxLanguage>(() =>
            {
                // The cast works only if the grammar file yields a language of exactly this class;
                // otherwise the InvalidCastException comes out of the property getter.
                var syntaxLanguage = (LanguageAuthoringNoSystemDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.LangAuthNoSys.xml");
                return syntaxLanguage;
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        
        private static readonly Lazy<CalvaVelDynamicSyntaxLanguage> _calvaVelLanguage =
            new Lazy<CalvaVelDynamicSyntaxLanguage>(() =>
            {
                var syntaxLanguage = (CalvaVelDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.PSSIScript.xml");
                // The flag is set on the single cached instance, so every editor that uses
                // CalvaVelLanguage sees it.
                syntaxLanguage.IsParentLanguage = true;
                return syntaxLanguage;
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<HtmlDynamicSyntaxLanguage> _htmlLanguage =
            new Lazy<HtmlDynamicSyntaxLanguage>(() =>
            {
                HtmlDynamicSyntaxLanguage syntaxLanguage =
                    (HtmlDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.HTML.xml");
                return syntaxLanguage;
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<JScriptDynamicSyntaxLanguage> _javaScriptLanguage =
            new Lazy<JScriptDynamicSyntaxLanguage>(() =>
            {
                JScriptDynamicSyntaxLanguage syntaxLanguage =
                    (JScriptDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.PJScript.xml");
                return syntaxLanguage;
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<DataGeneratorScriptDynamicSyntaxLanguage> _dataGeneratorLanguage =
            new Lazy<DataGeneratorScriptDynamicSyntaxLanguage>(() =>
            {
                DataGeneratorScriptDynamicSyntaxLanguage syntaxLanguage =
                    (DataGeneratorScriptDynamicSyntaxLanguage)LoadLanguageFromXml("ActiproSoftware.DGScript.xml");
                return syntaxLanguage;
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly Lazy<PerlDynamicSyntaxLanguage> _perlLanguage =
            new Lazy<PerlDynamicSyntaxLanguage>(() => 
            {
                PerlDynamicSyntaxLanguage syntaxLanguage = 
                (PerlDynamicSyntaxLanguage)((SyntaxLanguage)DataGeneratorLanguage).ChildLanguages["Perl"];
                syntaxLanguage.ScriptType = PerlDynamicSyntaxLanguage.ScriptWords.DataGenerator;
                return syntaxLanguage;
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        public static LanguageAuthoringNoSystemDynamicSyntaxLanguage LangAuthNoSystemLanguage
        {
            get { return _langAuthNoSystemLanguage.Value; }
        }
        
        public static CalvaVelDynamicSyntaxLanguage CalvaVelLanguage
        {
            get { return _calvaVelLanguage.Value; }
        }

        public static HtmlDynamicSyntaxLanguage HtmlLanguage
        {
            get { return _htmlLanguage.Value; }
        }

        public static JScriptDynamicSyntaxLanguage JavaScriptLanguage
        {
            get { return _javaScriptLanguage.Value; }
        }

        public static DataGeneratorScriptDynamicSyntaxLanguage DataGeneratorLanguage
        {
            get { return _dataGeneratorLanguage.Value; }
        }

        public static PerlDynamicSyntaxLanguage PerlLanguage
        {
            get { return _perlLanguage.Value; }
        }

        private static SyntaxLanguage LoadLanguageFromXml(string xmlFile)
        {
            // A temporary editor only hosts the load: the grammar goes into its document, that
            // document's language is returned and the editor is dropped. The file is resolved
            // under IntellisenseGrammars in the application's base directory, not the working
            // directory.
            SyntaxEditor tempEditor = new SyntaxEditor();
            string baseAppDir = AppDomain.CurrentDomain.BaseDirectory;
            tempEditor.Document.LoadLanguageFromXml(Path.Combine(baseAppDir, "IntellisenseGrammars", xmlFile), 0);
            return tempEditor.Document.Language;
        }
    }
}
