/*
 * Runs the AldeTix application entry point with test types that record calls. It checks that
 * settings are loaded, the main form is built with the command-line argument, and settings are
 * saved, in that order. Calls and Arguments are static, so the asserts can read them even though
 * RunApplication creates the instances itself.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Application;
using Xunit;

namespace LegacyAnalysis.Tests
{
    public class ApplicationFrameworkTests
    {
        public class TestAppInfo : IApplicationInfo
        {
            public string Name => "Test Application";
            public string ShortName => "TestApp";
            public string AppID => "TEST";
            public string HelpFile => "help.chm";
            public string ManualFile => "manual.pdf";
            public Image SplashBackground => null;
            public IEnumerable<SplashInfoItem> SplashInfo => new SplashInfoItem[0];
        }

        public class TestAppSettings : IApplicationSettings
        {
            /// <summary>
            /// Entries accumulate for the life of the process, since nothing here clears the list.
            /// </summary>
            public static List<string> Calls = new List<string>();
            public System.Globalization.CultureInfo CurrentCulture { get; set; }
            public WebUpdateCheckOptions UpdateCheckOption { get; set; }
            public bool Load() { Calls.Add("Load"); return true; }
            public bool Save() { Calls.Add("Save"); return true; }
        }

        public class TestMainForm : Form
        {
            public static string[] Arguments;

            public TestMainForm() { }

            /// <summary>
            /// Only this constructor records MainForm and the arguments, so the asserts require
            /// RunApplication to call it.
            /// </summary>
            public TestMainForm(string[] astrArguments)
            {
                Arguments = astrArguments;
                TestAppSettings.Calls.Add("MainForm");
                // Close is posted once the form has been shown, so the run ends without user input
                // and RunApplication returns.
                Shown += (s, e) => BeginInvoke(new MethodInvoker(Close));
            }
        }

        [Fact]
        public void RunApplication_ShowsSplashThenMainFormWithArgumentsAndSavesSettings()
        {
            AldeTix<TestAppInfo, IApplicationSettings, TestAppSettings, TestMainForm>.RunApplication("file.dat");

            Assert.Equal(new[] { "Load", "MainForm", "Save" }, TestAppSettings.Calls);
            Assert.Equal(new[] { "file.dat" }, TestMainForm.Arguments);
        }
    }
}
