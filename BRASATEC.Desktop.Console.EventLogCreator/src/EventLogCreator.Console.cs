/*
 * Parses command-line arguments into one operation and an event source name, then passes that name
 * to an EventLogManager and calls its create, delete or configuration-check method. Main scans the
 * arguments left to right and checks that a source was given. Only then does it build the manager
 * and dispatch on the operation string. The error paths and the help flags print the text from
 * ShowUsage and return early, so no manager is created in those cases.
 */
using System;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Console.EventLogCreator
{
    /// <summary>
    /// Console utility for creating and managing the Event Log named by EventLogManager.LogName.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Main entry point for the Event Log Manager utility.
        /// Supports installing, uninstalling, and checking the event log.
        /// </summary>
        /// <param name="args">
        /// Command-line arguments:
        /// --install: Install/create the event log (requires Administrator)
        /// --uninstall: Uninstall/delete the event log (requires Administrator)
        /// --check: Check if the event log is configured
        /// --source [name]: Specify the event source name
        /// </param>
        public static void Main(string[] args)
        {
            System.Console.WriteLine("=== Event Log Manager ===\n");

            // Parse command-line arguments
            string sourceName = string.Empty;
            // An empty string means no operation was chosen. The dispatch switch below maps it to
            // the usage text, so a run with only a source prints usage.
            string operation = string.Empty;

            // Arguments may come in any order. When several operation flags are given, the last
            // one wins; for example, "--install --check -s App" yields check.
            for (int i = 0; i < args.Length; i++)
            {
                // Matching is done on the lowercased argument, so "--INSTALL" and "/Install" are
                // accepted as well.
                switch (args[i].ToLower())
                {
                    case "--install":
                    case "/install":
                        operation = "install";
                        break;

                    case "--uninstall":
                    case "/uninstall":
                        operation = "uninstall";
                        break;

                    case "--check":
                    case "/check":
                        operation = "check";
                        break;

                    case "--source":
                    case "/source":
                    case "-s":
                        if (i + 1 < args.Length)
                        {
                            // The pre-increment takes the next argument as the value and makes the
                            // loop skip it. Whatever follows the flag becomes the source name,
                            // even text that starts with a dash.
                            sourceName = args[++i];
                        }
                        else
                        {
                            System.Console.WriteLine("ERROR: --source requires a source name argument.");
                            ShowUsage();
                            return;
                        }
                        break;

                    case "--help":
                    case "-h":
                    case "/?":
                    case "/help":
                    default:
                        // Help flags share this branch with every unmatched argument. A bare word
                        // becomes the lowercased operation, but only while none is set, so
                        // "install -s App" acts like "--install". Any later bare word, and any
                        // unknown dash or slash option, is ignored.
                        if (string.IsNullOrEmpty(operation) && !args[i].StartsWith("-") && !args[i].StartsWith("/"))
                        {
                            // If not an option, treat as operation if operation not set
                            operation = args[i].ToLower();
                        }
                        else if (args[i].ToLower() == "--help" || args[i].ToLower() == "-h" || args[i] == "/?" || args[i].ToLower() == "/help")
                        {
                            // Help ends the run at once, even if an operation or source was parsed
                            // earlier.
                            ShowUsage();
                            return;
                        }
                        break;
                }
            }

            // This check runs after the whole loop and before any dispatch, so every path,
            // including the empty operation, needs a source. Running with no arguments, or with
            // only whitespace as the source, ends here.
            if (string.IsNullOrWhiteSpace(sourceName))
            {
                System.Console.WriteLine("ERROR: Source name cannot be empty.");
                ShowUsage();
                return;
            }

            System.Console.WriteLine($"Source Name: {sourceName}");
            System.Console.WriteLine($"Operation: {operation}\n");

            // The manager is built only after the source name passed validation.
            var eventLogManager = new EventLogManager(sourceName);

            switch (operation)
            {
                case "install":
                    System.Console.WriteLine("Installing event log...\n");
                    eventLogManager.CreateEventLog();
                    break;

                case "uninstall":
                    System.Console.WriteLine("Uninstalling event log...\n");
                    eventLogManager.DeleteEventLog();
                    break;

                case "check":
                    // Only a true result adds the line naming the static LogName. A false result
                    // prints just the flag.
                    bool isConfigured = eventLogManager.IsConfigured();
                    System.Console.WriteLine($"Event log configured: {isConfigured}");
                    if (isConfigured)
                    {
                        System.Console.WriteLine($"Source '{sourceName}' is properly configured in log '{EventLogManager.LogName}'");
                    }
                    break;

                case "":
                    ShowUsage();
                    break;

                // Reached by a bare word that matched no operation; for example, "list -s App"
                // gives operation "list".
                default:
                    System.Console.WriteLine($"ERROR: Unknown operation '{operation}'");
                    ShowUsage();
                    break;
            }

        }

        /// <summary>
        /// Displays usage information for the Event Log Manager utility.
        /// </summary>
        private static void ShowUsage()
        {
            // Takes the file name from the executing assembly's location, so the usage and example
            // lines show that name instead of a fixed string.
            string exeName = System.IO.Path.GetFileName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            System.Console.WriteLine("Usage:");
            System.Console.WriteLine($"  {exeName} [operation] [options]");
            System.Console.WriteLine();
            System.Console.WriteLine("Operations:");
            System.Console.WriteLine("  --install      Install/create the event log (requires Administrator)");
            System.Console.WriteLine("  --uninstall         Uninstall/delete the event log (requires Administrator)");
            System.Console.WriteLine("  --check  Check if the event log is configured");
            System.Console.WriteLine("  (no operation)      Write sample events to the log");
            System.Console.WriteLine();
            System.Console.WriteLine("Options:");
            System.Console.WriteLine("  --source <name>     Specify the event source name (default: \"Lighthouse Studio\")");
            System.Console.WriteLine("  -s <name>    Short form of --source");
            System.Console.WriteLine("  --help       Show this help message");
            System.Console.WriteLine();
            System.Console.WriteLine("Examples:");
            System.Console.WriteLine($"  {exeName} --install --source \"My Application\"");
            System.Console.WriteLine($"  {exeName} --check -s \"Custom Source\"");
            System.Console.WriteLine($"  {exeName} --source \"Test App\"");
            System.Console.WriteLine($"  {exeName} --uninstall --source \"My Application\"");
            System.Console.WriteLine();
            System.Console.WriteLine("Note: Install and uninstall operations require Administrator privileges.");
        }
    }
}
