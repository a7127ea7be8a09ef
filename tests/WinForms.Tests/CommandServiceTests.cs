/*
 * Tests a script command service that runs script text against named controls of a WinForms form.
 * FormControls serves as both the control provider and the active-form handler, so the service
 * sees exactly the wrapped controls it was given, and CommandService only plugs that handler in.
 * Most commands run with the current directory moved to a new temporary folder, because the
 * service logs under C:\Temp, which on Mono resolves below the current directory. That folder is
 * deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using Xunit;

namespace WinForms.Tests
{
    public class CommandServiceTests
    {
        private sealed class FormControls : IJintControlProvider, IActiveFormHandler
        {
            /// <summary>
            /// Copied from the constructor's array, so the provider lists the controls in the order
            /// they were passed.
            /// </summary>
            private readonly List<IJintControl> _controls;

            public FormControls(params IJintControl[] controls) => _controls = new List<IJintControl>(controls);

            public string Name => "TestForm";

            public IEnumerable<IJintControl> GetControls() => _controls;

            public IJintControlProvider GetParent() => this;
        }

        private sealed class CommandService : JintCommandLineService
        {
            /// <summary>
            /// Sets the handler through which the base service reaches the form's controls.
            /// </summary>
            public CommandService(IActiveFormHandler handler) => Handler = handler;
        }

        [Fact]
        public void ScriptClicksButtonAndReadsTextBox()
        {
            using (var form = new Form())
            {
                var textBox = new TextBox { Name = "txtResult" };
                var button = new Button { Name = "btGo", Text = "Go" };
                button.Click += (s, e) => textBox.Text = "clicked";
                form.Controls.Add(textBox);
                form.Controls.Add(button);
                form.Show();

                // Scripts reach controls by the second argument, 'go' and 'result', not by the
                // WinForms names btGo and txtResult.
                var service = new CommandService(new FormControls(
                    new JintWinFormsButton(button, "go"),
                    new JintWinFormsTextBox(textBox, "result")));

                // The service logs each command to C:\Temp, as on the machines it was made for;
                // under Mono that path is the folder C:/Temp below the current directory.
                var currentDirectory = Environment.CurrentDirectory;
                // A random folder name keeps each run apart, and deleting the folder removes
                // everything the service logged into it.
                Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
                Directory.CreateDirectory(Path.Combine("C:", "Temp"));
                CommandResponse response;
                try
                {
                    // The click runs the handler synchronously, so print reads the new text and
                    // the response message is exactly what print wrote.
                    response = service.Issue(new CommandRequest { Message = "click('go'); print(control('result').Text);" });
                }
                finally
                {
                    // This sits in finally, so the process-wide current directory is put back even
                    // when Issue throws.
                    Directory.Delete(Environment.CurrentDirectory, true);
                    Environment.CurrentDirectory = currentDirectory;
                }

                Assert.True(response.Success, response.Message);
                Assert.Equal("clicked", response.Message);
            }
        }

        /// <summary>Runs the command in a fresh current directory, with C:\Temp below it only when asked.</summary>
        private static CommandResponse IssueIn(CommandService service, string message, bool withLogFolder)
        {
            var currentDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // Leaving the log folder out lets a test show that a missing C:\Temp does not make the
            // command fail.
            if (withLogFolder)
            {
                Directory.CreateDirectory(Path.Combine("C:", "Temp"));
            }
            try
            {
                return service.Issue(new CommandRequest { Message = message });
            }
            finally
            {
                Directory.Delete(Environment.CurrentDirectory, true);
                Environment.CurrentDirectory = currentDirectory;
            }
        }

        [Fact]
        public void CommandRunsWhereTheLogFolderIsMissing()
        {
            // No controls are needed; the text print writes becomes the response message.
            var response = IssueIn(new CommandService(new FormControls()), "print('x');", withLogFolder: false);

            Assert.True(response.Success, response.Message);
            Assert.Equal("x", response.Message);
        }

        [Fact]
        public void ReadFileRunsEachCommandOfSeveralLinesInTurnAndReportsItsOutput()
        {
            var script = Path.GetTempFileName();
            try
            {
                // The file holds a // line, a line with no semicolon and lines with extra
                // semicolons; all three prints must run in file order, which gives abc with no
                // separators.
                File.WriteAllLines(script, new[] { "// first command", "print('a')", "print('b');;;", "print('c');;;" });

                // Backslashes are doubled because the path sits inside a script string literal,
                // where a single backslash would start an escape.
                var response = IssueIn(new CommandService(new FormControls()), "readfile('" + script.Replace("\\", "\\\\") + "');", withLogFolder: true);

                Assert.True(response.Success, response.Message);
                Assert.Equal("abc", response.Message);
            }
            finally
            {
                File.Delete(script);
            }
        }

        [Fact]
        public void SelectNodeFindsTheNodeByItsFullPath()
        {
            using (var form = new Form())
            {
                var tree = new TreeView { Name = "tvItems" };
                var parent = tree.Nodes.Add("Questions");
                parent.Nodes.Add("Q1");
                var target = parent.Nodes.Add("Q2");
                form.Controls.Add(tree);
                form.Show();

                // FullPath joins node texts with the tree's path separator, here Questions\Q2, so
                // the lookup must go from the root node down to its second child.
                new JintWinFormsTreeView(tree, "items").SelectNode(target.FullPath);

                Assert.Same(target, tree.SelectedNode);
            }
        }

        [Fact]
        public void UnknownVersionIsRefused()
        {
            var service = new CommandService(new FormControls());

            // The other tests leave Version unset, which the service accepts; setting it to 2 must
            // give a failed response.
            var response = service.Issue(new CommandRequest { Version = 2, Message = "print('x');" });

            Assert.False(response.Success);
        }
    }
}
