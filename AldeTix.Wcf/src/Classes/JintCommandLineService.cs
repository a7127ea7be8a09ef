/*
 * Runs a JavaScript command console on a Jint engine that drives the controls of the active
 * window. Issue checks the request version and passes version 1 requests to HandleCurrentVersion.
 * That method binds the console functions, runs the script text, and returns what the script
 * printed or the error message. Control lookups go through Handler's parent, so a subclass has to
 * set Handler before any control can be found. One engine serves every request, so script globals
 * carry over between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Jint;
using AldeTix.Wcf.Interfaces;

namespace AldeTix.Wcf.Classes
{
    public abstract class JintCommandLineService : ICommandService
    {
        /// <summary>
        /// Created once per service and reused; readfile runs its batches on this same engine, so
        /// they see and change the calling script's state.
        /// </summary>
        private readonly Engine m_engine = new Engine();
        protected IActiveFormHandler Handler;

        protected virtual int LocalTestPort { get; set; }

        public CommandResponse Issue(CommandRequest request)
        {
            // Only version 1 is served; any other value fails without touching the engine.
            switch (request.Version)
            {
                case 1:
                    return HandleCurrentVersion(request);
                default:
                    return new CommandResponse {Success = false, Message = "Invalid version specified."};
            }
        }

        private CommandResponse HandleCurrentVersion(CommandRequest request)
        {
            // Collects this request's console output; it becomes the response message on success
            // and is dropped on failure.
            var message = new StringBuilder();

            // Setup command line environment
            m_engine.SetValue("click", new Action<string>(Click));
            m_engine.SetValue("control", new Func<string, IJintControl>(Control));
            m_engine.SetValue("getcontrols", new Func<List<IJintControl>>(GetControls));
            m_engine.SetValue("getlocaltestport", new Func<int>(GetLocalTestPort));
            // Output functions are rebound on every request because their lambdas capture this
            // request's builder; bound only once, they would keep writing into the first request's
            // builder.
            m_engine.SetValue("help", new Action<string>(s => Help(s, message)));
            m_engine.SetValue("inspect", new Action<object>(o => Inspect(o, message)));
            m_engine.SetValue("listcomboboxitems", new Action<string>(s => ListComboBoxItems(s, message)));
            m_engine.SetValue("listcontrols", new Action<string>(s => ListControls(s, message)));
            m_engine.SetValue("print", new Action<object>(o => message.Append(o)));
            m_engine.SetValue("readfile", new Action<string>(s => ReadFile(s, message)));
            m_engine.SetValue("reset", new Action(() => { }));
            m_engine.SetValue("waitfor", new Action<string, int?>(WaitForControl));

            var response = new CommandResponse();
            
            try
            {
                // Log the command being processed.
                WriteLog(@"C:\Temp\commandservice.txt", request.Message);
                
                // Any exception from the script or from a bound function ends up in the catch
                // below rather than escaping from Issue.
                m_engine.Execute(request.Message);

                // Log the command being processed.
                WriteLog(@"C:\Temp\commandresult.txt", "Finished: " + request.Message);

                response.Success = true;
                response.Message = message.ToString();
            }
            catch (Exception ex)
            {
                response.Success = false;
                // The inner exception's message is used when there is one, otherwise the
                // exception's own message.
                response.Message = ex.InnerException?.Message ?? ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Overwrites the file, so it only ever holds the latest entry. IO errors, including a
        /// missing directory (DirectoryNotFoundException is an IOException), and access denials are
        /// swallowed so logging cannot fail a command.
        /// </summary>
        private static void WriteLog(string path, string text)
        {
            try
            {
                File.WriteAllText(path, text);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// With a null, empty or whitespace topic, prints the overview with names padded to 20
        /// characters so the descriptions line up. Otherwise prints the entry for the exact,
        /// case-sensitive topic, or an unknown-topic line. A trailing \r\n adds a blank line after
        /// AppendLine's own break.
        /// </summary>
        private static void Help(string topic, StringBuilder message)
        {
            if (string.IsNullOrWhiteSpace(topic))
            {
                message.AppendLine("LighthouseStudio Command Service\r\n");
                message.AppendLine("list of commands:\r\n");
                message.AppendLine("click".PadRight(20) + " Click a control");
                message.AppendLine("control".PadRight(20) + " Get a given control");
                message.AppendLine("help".PadRight(20) + " Show help for a given topic or show help overview");
                message.AppendLine("getlocaltestport".PadRight(20) + " Get the local test port number used by this study");
                message.AppendLine("getcontrols".PadRight(20) + " Returns a list of all available controls");
                message.AppendLine("inspect".PadRight(20) + " Query a given object");
                message.AppendLine("listcomboboxitems".PadRight(20) + " Print all available drop down items in a given combo box control");
                message.AppendLine("listcontrols".PadRight(20) + " Print all available controls");
                message.AppendLine("readfile".PadRight(20) + " Read in a file and execute its commands");
                message.AppendLine("print".PadRight(20) + " Print the value of the parameter");
                message.AppendLine("reset".PadRight(20) + " Clear environment");
                message.AppendLine("waitfor".PadRight(20) + " Wait for a given control to become available");
                message.AppendLine("\r\n");
            }
            else
            {
                switch (topic)
                {
                    case "click":
                        message.AppendLine("click(name: string): void\r\n");
                        message.AppendLine("    Call the Click method on the control with the given name\r\n");
                        message.AppendLine("    name - string: Name of the control to invoke the Click method");
                        break;
                    case "control":
                        message.AppendLine("control(name: string): object\r\n");
                        message.AppendLine("    Returns a control object with the given name");
                        message.AppendLine("    or null if no control with the given name is found.\r\n");
                        message.AppendLine("    name - string: Name of the control to return");
                        break;
                    case "inspect":
                        message.AppendLine("inspect(o: object): void\r\n");
                        message.AppendLine("    Returns all properties of a given object\r\n");
                        message.AppendLine("    o - Object: The javascript Object to enumerate.");
                        break;
                    case "listcomboboxitems":
                        message.AppendLine("listcomboboxitems(name: string): void\r\n");
                        message.AppendLine("    Print all available drop down items in a given combo box control with the given name");
                        message.AppendLine("    name - string: Name of the control to list all drop down items");
                        break;
                    case "listcontrols":
                        message.AppendLine("listcontrols(filter: string?): void\r\n");
                        message.AppendLine("    Prints a list of available control names in the current active window.\r\n");
                        message.AppendLine("    filter - string?: If given, only print the controls with matching filter in their names");
                        break;
                    case "getcontrols":
                        message.AppendLine("getcontrols(): array[object]\r\n");
                        message.AppendLine("    Returns a list of available controls sorted alphabetically in the current active window.");
                        break;
                    case "getlocaltestport":
                        message.AppendLine("getlocaltestport(void): integer\r\n");
                        message.AppendLine("    Return the local test port number used by this study");
                        break;
                    case "print":
                        message.AppendLine("print(o: object): void\r\n");
                        message.AppendLine("    Print the value of parameter\r\n");
                        message.AppendLine("    o - Object: the javascript Object to output");
                        break;
                    case "readfile":
                        message.AppendLine("readfile(filename: string): void\r\n");
                        message.AppendLine("    Read in the contents of filename and execute their commands as if they had been typed into the command console\r\n");
                        message.AppendLine("    filename - string: the filename to read and execute");
                        break;
                    case "reset":
                        message.AppendLine("reset(void): void\r\n");
                        message.AppendLine("    Clear the environment of all variables, settings, and functions.");
                        break;
                    case "waitfor":
                        message.AppendLine("waitfor(name: string, timeout: integer?): void\r\n");
                        message.AppendLine("    Halt running until the given control with matching name becomes available or times out after an optional period of time\r\n");
                        message.AppendLine("    name - string: the name of the control to wait to be available.");
                        message.AppendLine("    timeout - integer?: If given, only wait the specified number of milliseconds");
                        break;
                    default:
                        message.AppendLine("Unknown help topic specified.");
                        break;

                }
            }
        }

        /// <summary>
        /// Buffers lines until one whose trimmed text ends with ";;;", then executes the batch,
        /// marker line included; to JavaScript the extra semicolons are empty statements. For
        /// example, "var a = 1;" followed by "print(a);;;" runs as one batch. Lines after the last
        /// marker are not executed, and a missing file only adds a message.
        /// </summary>
        private void ReadFile(string filename, StringBuilder message)
        {
            if (!File.Exists(filename))
            {
                message.AppendLine(filename + " does not exist or is unreachable");
                return;
            }

            // FileShare.ReadWrite allows reading while another process still has the file open for
            // writing.
            using (var fs = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
            {
                var sb = new StringBuilder();
                var line = sr.ReadLine();
                while (line != null)
                {
                    sb.AppendLine(line);
                    if (line.Trim().EndsWith(";;;"))
                    {
                        // Wait blocks until the batch finishes, so batches run strictly in file
                        // order. A failing batch appends its error message and reading continues
                        // with the next one.
                        Task.Factory.StartNew(command =>
                        {
                            try
                            {
                                var cmd = (string)command;
                                m_engine.Execute(cmd);
                            }
                            catch (Exception ex)
                            {
                                message.AppendLine(ex.Message);
                            }
                        }, sb.ToString()).Wait();
                        sb.Clear();
                    }
                    line = sr.ReadLine();
                }
            }
        }

        /// <summary>
        /// Prints a key/type table of the parent's controls whose key contains the filter,
        /// case-insensitively; a null filter matches all. ToDictionary throws on a duplicate key,
        /// and the script run reports this as an error.
        /// </summary>
        private void ListControls(string filter, StringBuilder message)
        {
            filter = filter ?? "";
            var items = Handler?.GetParent()?.GetControls().ToDictionary(p => p.Key);
            // The name column is as wide as the longest key of all controls, filtered or not, but
            // at least the 12-character header. For example, keys "btnOk" and "txtCustomerName"
            // give width 15.
            var maxKeyLength = Math.Max(items?.Select(p => p.Key.Length).DefaultIfEmpty(0).Max() ?? 0, "Control Name".Length);
            var header = "Control Name".PadRight(maxKeyLength) + " | Control Type";
            message.AppendLine(header);
            message.AppendLine(new string('-', header.Length));

            if (items != null)
            {
                foreach (var p in items.Where(p => p.Key.ToLower().Contains(filter.ToLower()))
                    .OrderBy(p => p.Key))
                {
                    header = p.Key.PadRight(maxKeyLength) + " | " + p.Value.Type;
                    message.AppendLine(header);
                }
            }
        }

        /// <summary>
        /// Polls until a control whose key equals name exactly (case-sensitive, unlike Control)
        /// exists. A null timeout becomes Timeout.Infinite and waits without limit. The script
        /// cannot tell a timeout from success.
        /// </summary>
        private void WaitForControl(string name, int? timeout)
        {
            var maxWaitTime = timeout ?? Timeout.Infinite;
            SpinWait.SpinUntil(() => Handler?.GetParent()?.GetControls()?.Any(c => c.Key == name) == true, maxWaitTime);
        }

        private List<IJintControl> GetControls()
        {
            // Sorted by key; returns null instead of an empty list when there is no handler or
            // parent.
            return Handler?.GetParent()?.GetControls().OrderBy(p => p.Key).ToList();
        }

        private int GetLocalTestPort()
        {
            return LocalTestPort;
        }

        /// <summary>
        /// Only IJintControl values get a full report; null prints "null" and anything else prints
        /// just its .NET type name.
        /// </summary>
        private static void Inspect(object o, StringBuilder message)
        {
            if (o == null)
            {
                message.AppendLine("null");
                return;
            }

            if (!(o is IJintControl control))
            {
                var t = o.GetType();
                message.AppendLine("Type: " + t.Name);
                return;
            }

            control.PrintInspectReport(message);
        }

        /// <summary>
        /// Matches a case-insensitive substring of the key. A single match is returned even if
        /// partial; several matches fall back to an exact case-insensitive key match, else null.
        /// For example, "ok" against {btnOk} gives btnOk, against {btnOk, ok} gives ok, and against
        /// {btnOk, lblOkay} gives null.
        /// </summary>
        private IJintControl Control(string name)
        {
            if (name == null)
                return null;
            var values = Handler?.GetParent()?.GetControls().Where(c => c.Key.ToLower().Contains(name.ToLower())).ToArray();
            if (values?.Length == 0)
                return null;
            if (values?.Length == 1)
                return values[0];
            return values?.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
        }

        private void Click(string name)
        {
            var control = Control(name);
            // Looks up a method named Click on the wrapper's runtime type by reflection and calls
            // it without arguments. If the control or the method is missing, nothing happens and
            // no error is reported.
            var method = control?.GetType().GetMethod("Click");
            method?.Invoke(control, null);
        }

        private void ListComboBoxItems(string name, StringBuilder message)
        {
            // Prints nothing when the name does not resolve to a combo box wrapper.
            if (Control(name) is JintWinFormsComboBox cb)
                cb.Items.ForEach(s => message.AppendLine(s));
        }
    }
}
