using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl;
using System;
using AldeTix.Wcf.Interfaces;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.LighthouseStudio.Core;
using Shared.FormSettings;

namespace BRASATEC.ZaldeVia.Classes
{
    [Obsolete("This is bad design that we inherited. In version 10 we expect to only spin up the local web server on the fly, and this should go away.")]
    public class GlobalVariablesSingleton
    {
        /// <summary>
        /// The start (LighthouseStudio.Shell's App) creates the one instance at start-up, which hands the program's
        /// event manager and form settings to the static members below.
        /// </summary>
        public GlobalVariablesSingleton(IEventManager eventManager, IFormsSettings formSettings, IFormSettingsHelpers formSettingsHelper)
        {
            EventManager = eventManager;
            FormSettings = formSettings;
            FormSettingsHelper = formSettingsHelper;
        }

        /// <summary>
        /// Holds the most recent local web server failure for the whole process; any caller can
        /// read or replace it.
        /// </summary>
        public static LocalWebServerException LastLocalWebServerException { get; set; }

        /// <summary>
        /// The study open in the program, set when a study is opened or created and cleared when
        /// it closes.
        /// </summary>
        public static Study Study { get; set; }

        public static IEventManager EventManager { get; set; }

        /// <summary>
        /// The user's saved form settings and the window position helper over them.
        /// </summary>
        public static IFormsSettings FormSettings { get; set; }

        public static IFormSettingsHelpers FormSettingsHelper { get; set; }

        /// <summary>
        /// The folder file dialogs open in; the graphics folder is kept apart.
        /// </summary>
        public static string CurrentDirectory { get; set; }

        public static string CurrentGraphicsDirectory { get; set; }

        /// <summary>
        /// The folder the program runs from (its Server and Styles folders lie below it).
        /// </summary>
        public static string ApplicationPath { get; set; }

        /// <summary>
        /// Port of the local web server, 0 while none is running.
        /// </summary>
        public static int LocalWebPortNumber { get; set; }

        public static bool RunningUnitTests { get; set; }

        public static bool ExperimentalFeaturesEnabled { get; set; }

        /// <summary>
        /// Forms and dialogs shown while a script runs, innermost last, so the script acts on the
        /// one on top.
        /// </summary>
        public static Stack<IJintControlProvider> JintActionForms { get; } = new Stack<IJintControlProvider>();

        /// <summary>
        /// The editor languages of the text boxes: HTML, the scripting language, JavaScript and
        /// the data generator's script, each loaded once and shared.
        /// </summary>
        public static HtmlDynamicSyntaxLanguage HtmlLanguage => LanguageSyntaxSingletons.HtmlLanguage;

        public static CalvaVelDynamicSyntaxLanguage BRASATECScriptLanguage => LanguageSyntaxSingletons.CalvaVelLanguage;

        public static JScriptDynamicSyntaxLanguage JScriptLanguage => LanguageSyntaxSingletons.JavaScriptLanguage;

        public static DataGeneratorScriptDynamicSyntaxLanguage DGScriptLanguage => LanguageSyntaxSingletons.DataGeneratorLanguage;
    }
}
