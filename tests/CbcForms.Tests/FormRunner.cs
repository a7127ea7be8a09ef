using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Application;
using Xunit;

// The forms run on the test's own thread; two forms pumping messages on two threads at once
// stall Mono's WinForms, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CbcForms.Tests
{
    /// <summary>
    /// Fills a form's file browsers, clicks its Begin link and pumps messages until the form
    /// reports back, as a user would.
    /// </summary>
    internal static class FormRunner
    {
        public static void SetFile(Form form, string browserName, string fileName)
        {
            ((FileBrowser)form.Controls.Find(browserName, true).Single()).FileName = fileName;
        }

        public static string ClickBeginAndWait(Form form, Func<string> report)
        {
            var status = (StatusStrip)form.Controls.Find("status", true).Single();
            var begin = status.Items["toolStripLabelBegin"];
            Assert.True(begin.Enabled);
            begin.PerformClick();

            var watch = Stopwatch.StartNew();
            while (report() == null && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // Let the form's finally block restore its controls.
            Application.DoEvents();
            return report();
        }

        public static string TempFolder()
        {
            // The calibration form lower-cases its paths, so the folder name is lower case.
            var folder = Path.Combine(Path.GetTempPath(), "cbcforms" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
