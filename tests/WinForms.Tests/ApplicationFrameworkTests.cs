/*
 * Runs a minimal MdiApplication built from stub settings, a settings view, a project form and menu
 * items. It checks the splash, the main window's title and the Open Recent menu that the
 * application shows. It then checks ProgressForm's cancel state across two operations and
 * ProgressView's non-visual mode. The asserts after RunApplication depend on the timer's findings,
 * so a WinForms timer on the same thread inspects the open forms every 100 ms, records the results
 * and closes the main form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace WinForms.Tests
{
    public class ApplicationFrameworkTests
    {
        /// <summary>
        /// Loading and saving always succeed, no setting is found by name, and the culture and
        /// update check are fixed to invariant and disabled.
        /// </summary>
        public class Settings : IWinFormsApplicationSettings
        {
            public IFormStateManager FormStateManager { get; } = new FormStateManager();
            public string ProjectFolder { get; set; }
            public string[] MostRecentlyUsed { get; set; }
            public StartupOption StartupOption { get; set; } = StartupOption.None;
            public Font DataEditorFont { get; set; }
            public CultureInfo CurrentCulture { get; set; } = CultureInfo.InvariantCulture;
            public VersionCheckOptions UpdateCheckOption { get; set; } = VersionCheckOptions.Disable;
            public bool Load(IUserInteraction userInteraction) => true;
            public bool Save(IUserInteraction userInteraction) => true;
            public object GetSetting(string strSettingName) => null;
        }

        public class SettingsView : UserControl, IWinFormsAppSettingsView
        {
            public void Save()
            {
            }
        }

        /// <summary>
        /// Opening a project only records its file name; GetProjectFileName and CreateProject
        /// return null.
        /// </summary>
        public class ProjectForm : Form, IWinFormsMdiProjectForm
        {
            public string ProjectFileName { get; private set; }
            public string GetProjectFileName(IWinFormsProjectWizard wizard) => null;
            public OperationResult CreateProject(IWinFormsProjectWizard wizard) => null;
            public void OpenProject(string projectFileName) => ProjectFileName = projectFileName;
        }

        public class MenuItems : IWinFormsMdiAppAdditionalMenuItems
        {
            public void AddTo(MenuStrip menuStrip) => menuStrip.Items.Add(new ToolStripMenuItem("&Tools") { Name = "menuTools" });
        }

        /// <summary>
        /// Binds the generic arguments to the classes above; its sign-out, post-wizard and
        /// post-preferences overrides do nothing, and GetProjectWizard returns null.
        /// </summary>
        public class TestApplication : MdiApplication<TestApplication, IWinFormsApplicationSettings, Settings, SettingsView, ProjectForm, MenuItems>
        {
            public TestApplication()
            {
                Name = "Test Studio";
                ShortName = "Test";
                VersionInfo = new Version(1, 2);
                SplashInfo = new[] { new SplashInfoItem { Text = "Test Studio", Font = SystemFonts.DefaultFont, ForeColor = Color.White, Location = new Point(10, 10) } };
            }

            protected override void UserSigningOutHandler(object sender, CancelEventArgs args)
            {
            }

            protected override IWinFormsProjectWizard GetProjectWizard() => null;

            protected override void PerformPostWizardTasks(IWinFormsProjectWizard wizard)
            {
            }

            protected override void PerformPostPreferencesTasks()
            {
            }
        }

        [Fact]
        public void ProgramShowsSplashMainFormAndRecentFiles()
        {
            var recent = new[] { @"C:\Studies\alpha.proj", @"C:\Studies\beta.proj" };
            TestApplication.Instance.AppSettings.MostRecentlyUsed = recent;

            bool sawSplash = false;
            string mainTitle = null;
            List<string> recentItems = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied with ToList because closing a form inside the loop would
                // change the collection being enumerated.
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    // The splash can be seen on an earlier tick than the visible main form, so the
                    // flag is ORed across ticks.
                    sawSplash |= form is SplashForm;
                    if (form is MdiApplicationForm main && main.Visible)
                    {
                        timer.Stop();
                        mainTitle = main.Text;
                        var openRecent = main.Controls.OfType<MenuStrip>().Single().Items.OfType<ToolStripMenuItem>()
                            .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Name == "menuItemFileOpenRecent");
                        ((ToolStripMenuItem)openRecent.OwnerItem).ShowDropDown();
                        // The items are read while their parent drop-down is open, and are
                        // compared to the configured paths by tooltip text.
                        recentItems = openRecent.DropDownItems.Cast<ToolStripItem>().Select(i => i.ToolTipText).ToList();
                        ((ToolStripMenuItem)openRecent.OwnerItem).HideDropDown();
                        main.Close();
                    }
                    else if (!(form is SplashForm) && !(form is MdiApplicationForm))
                    {
                        // Any other form that opens is closed on the tick that finds it.
                        form.Close();
                    }
                }
            };
            timer.Start();

            TestApplication.Instance.RunApplication(null);

            Assert.True(sawSplash);
            Assert.StartsWith("Test Studio", mainTitle);
            Assert.Equal(recent, recentItems);
            // Reading the recent files must leave the stored MostRecentlyUsed setting equal to the
            // paths that were given.
            Assert.Equal(recent, TestApplication.Instance.AppSettings.MostRecentlyUsed);
        }

        [Fact]
        public void ProgressFormBeginClearsTheCancelOfTheLastOperation()
        {
            using (var form = new ProgressForm())
            {
                form.Begin();
                form.EnableCancel(true);
                // Cancel is pressed through the single button inside the form's ProgressView,
                // after EnableCancel has turned it on.
                form.Controls.OfType<ProgressView>().Single().Controls.OfType<Button>().Single().PerformClick();
                Assert.True(form.CheckForCancel());
                form.End();

                // The second Begin must reset the cancel flag that the first operation left set.
                form.Begin();
                Assert.False(form.CheckForCancel());
                form.End();
            }
        }

        [Fact]
        public void ProgressViewTakesNoStepInMarqueeStyle()
        {
            using (var view = new ProgressView())
            {
                view.EnableVisualProgress(false);
                // With visual progress disabled, IncrementPosition only has to complete without
                // throwing; the test asserts nothing more.
                view.IncrementPosition("Working");
            }
        }
    }
}
