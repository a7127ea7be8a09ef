/*
 * Serves requests by running Perl scripts as CGI processes under a document root. Invoke routes
 * GET and POST to their handlers, and each handler maps the URL path to a file and answers 404
 * unless the file exists inside the root. ConfigureEnvironment and SetPerlLib then build the CGI
 * variables, and ConfigureProcessStartInfo merges them into the inherited environment. The output
 * and error streams are gathered by event handlers into tasks that finish at end of stream, and
 * these handlers must be wired before reading begins. The script's output is split at its first
 * blank line into response headers and a body sent with status 200.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.LocalServer.Perl.Extensions;

namespace BRASATEC.ZaldeVia.Classes.LocalWebServer
{
    public class PerlCgiMiddleware
    {
        private readonly RequestDelegate next;
        /// <summary>
        /// Forward-slash form of the Perl lib folder, handed to scripts as LD_LIBRARY_PATH.
        /// </summary>
        private readonly string libraryPath;
        private readonly string perlExePath;
        private readonly string documentRoot;

        /// <summary>
        /// PATH entries for Perl, built once per middleware; ConfigureProcessStartInfo puts any
        /// inherited PATH after them, so the trailing ';' keeps the last entry apart from it.
        /// </summary>
        private readonly string path;

        public PerlCgiMiddleware(RequestDelegate next, string documentRoot, string perlDirectory)
        {
            this.next = next;

            // Build the path that Perl needs to in order to serve scripts.
            this.path = Path.Combine(perlDirectory, "site", "bin").Replace('\\', '/') + ";"
                      + Path.Combine(perlDirectory, "bin").Replace('\\', '/') + ";"
                      + Path.Combine(perlDirectory, "c", "bin").Replace('\\', '/') + ";";

            // Build the library and process paths that we need to pass Perl.
            this.libraryPath = Path.Combine(perlDirectory, "lib").Replace('\\', '/');
            this.perlExePath = Path.Combine(perlDirectory, "bin", "perl.exe");

            // Slashes are normalised so the root lines up with the '/'-joined paths built from
            // request URLs in the handlers and SetPerlLib.
            this.documentRoot = documentRoot.Replace('\\', '/');
        }
        /// <summary>
        /// Only GET and POST run a script; any other method ends here with 400 and no body.
        /// </summary>
        public async Task Invoke(HttpContext httpContext)
        {
            if (httpContext.Request.Method == "GET")
            {
                await HandleGetRequest(httpContext);
            }
            else if (httpContext.Request.Method == "POST")
            {
                await HandlePostRequest(httpContext);
            }
            else
            {
                httpContext.Response.StatusCode = 400; // bad request
            }
        }

        private async Task HandleGetRequest(HttpContext httpContext)
        {
            // The URL path is made relative so Path.Combine appends it to the root instead of
            // replacing it, e.g. root "C:/site" and "/survey/run.pl" give "C:/site/survey/run.pl".
            string relativeFilePathToServe = httpContext.Request.Path.Value.TrimStart('/');
            string localFileToServe = Path.Combine(documentRoot, relativeFilePathToServe).Replace('\\', '/');

            // Paths that climb out of the root with '..' get the same 404 as missing files.
            if (!IsWithinDocumentRoot(localFileToServe) || !File.Exists(localFileToServe))
            {
                httpContext.Response.StatusCode = 404; // not found
                return;
            }

            // Configure environment and add PERL5LIB and PERLLIB
            var environment = ConfigureEnvironment(httpContext, localFileToServe);
            SetPerlLib(environment, httpContext);

            // Declared outside the try so the finally block can log standard error and dispose the
            // process whatever failed.
            Process process = null;
            Task<string> standardErrorTask = null;
            try
            {
                var info = ConfigureProcessStartInfo(perlExePath, localFileToServe, environment);
                if (httpContext.Request.QueryString.HasValue)
                {
                    // QueryString.Value includes the leading '?', so "?id=5" becomes QUERY_STRING
                    // "id=5"; the POST path does not set this variable.
                    info.Environment["QUERY_STRING"] = httpContext.Request.QueryString.Value.Substring(1);
                }

                process = new Process {StartInfo = info};
                // The output handler is attached before Start and both handlers before the
                // BeginReadLine calls, so no early line is lost.
                var awaitableStandardOutput = ConfigureStandardOutputAsync(process);
                process.Start();
                standardErrorTask = ConfigureStandardErrorAsync(process);
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();

                // Each captured line was appended with Environment.NewLine, so splitting on it
                // recovers the script's lines.
                var temp = (await awaitableStandardOutput).Split(new[] {Environment.NewLine}, StringSplitOptions.None);
                // The first empty line ends the CGI header block.
                var headersEndIndex = temp.IndexOf(x => x == "");

                var headers = temp.Take(headersEndIndex);
                foreach (var header in headers)
                {
                    // Each header line is split at ': ', e.g. "Content-Type: text/html" sets
                    // Content-Type to "text/html"; a line without that separator throws and lands
                    // in the catch.
                    var keyValuePair = header.Split(new[] {": "}, StringSplitOptions.None);
                    httpContext.Response.Headers[keyValuePair[0]] = keyValuePair[1];
                }

                // The body is the lines after the blank one, rejoined and stripped of leading
                // whitespace.
                var pageContents = string.Join(Environment.NewLine, temp.Skip(headersEndIndex + 1))
                    .TrimStart();

                // The status is 200 whatever the script printed; a CGI Status line is only copied
                // as an ordinary header.
                httpContext.Response.StatusCode = 200;
                await httpContext.Response.WriteAsync(pageContents);
            }
            catch (Exception e)
            {
                // The failure is logged with the request and the full Perl environment, then
                // rethrown to the pipeline.
                Trace.WriteLine(
                    $"{DateTime.Now} Exception: {e}{Environment.NewLine}GET Request: {httpContext.Request.FullUriString()}{Environment.NewLine}Perl Environment: {environment.Join()}");
                throw;
            }
            finally
            {
                if (process != null)
                {
                    // Standard error is read alongside standard output.
                    var standardErrorData = standardErrorTask == null ? null : await standardErrorTask;
                    if (!string.IsNullOrEmpty(standardErrorData))
                    {
                        Trace.WriteLine(
                            $"{DateTime.Now} {nameof(PerlCgiMiddleware)} Perl Standard Error Stream: {standardErrorData}");
                    }

                    process.Dispose();
                }
            }
        }

        private async Task HandlePostRequest(HttpContext httpContext)
        {
            string relativeFilePathToServe = httpContext.Request.Path.Value.TrimStart('/');
            string localFileToServe = Path.Combine(documentRoot, relativeFilePathToServe).Replace('\\', '/');

            if (!IsWithinDocumentRoot(localFileToServe) || !File.Exists(localFileToServe))
            {
                httpContext.Response.StatusCode = 404; // not found
                return;
            }

            // The header text is kept as sent because it is passed unchanged to the script as
            // CONTENT_LENGTH.
            var contentLengthString = (string)httpContext.Request.Headers["Content-Length"];
            // Missing, non-numeric and zero lengths all stop with 400 before any process is
            // launched.
            if (string.IsNullOrEmpty(contentLengthString))
            {
                httpContext.Response.StatusCode = 400; // No Content-Length in header
                return;
            }

            if (!long.TryParse(contentLengthString, out var contentLength))
            {
                httpContext.Response.StatusCode = 400; // Invalid Content-Length was sent
                return;
            }

            if (contentLength == 0)
            {
                httpContext.Response.StatusCode = 400; // It's been determined that we don't know what to do with requests with no content then
                return;
            }

            var environment = ConfigureEnvironment(httpContext, localFileToServe);
            SetPerlLib(environment, httpContext);

            // Kept outside the try so the log can show the body, or note that it had not been read
            // yet.
            string postBody = null;
            try
            {
                var info = ConfigureProcessStartInfo(perlExePath, localFileToServe, environment);
                info.Environment["CONTENT_LENGTH"] = contentLengthString;
                // The content type is fixed, whatever type the request declared.
                info.Environment["CONTENT_TYPE"] = "application/x-www-form-urlencoded";

                // BootstrapProcess has already begun reading both streams, so the script's output
                // is drained while its input is being fed.
                var (process, awaitableStandardOutput, awaitableStandardError) = BootstrapProcess(info);
                // The process is disposed once its output has been written to the response or an
                // exception leaves the block.
                using (process)
                {
                    // The whole body is read into memory before anything is written to the script.
                    postBody = await new StreamReader(httpContext.Request.Body).ReadToEndAsync();

                    await process.StandardInput.WriteAsync(postBody);
                    // Closing standard input signals end of file to the script.
                    process.StandardInput.Close();

                    await ProcessOutput(awaitableStandardOutput, awaitableStandardError, httpContext);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine($"{DateTime.Now} Exception: {e}{Environment.NewLine}POST Request: {httpContext.Request.FullUriString()}{Environment.NewLine}POST Body: {postBody ?? "Not read yet when exception occurred."}{Environment.NewLine}Perl Environment: {environment.Join()}");
                throw;
            }
        }

        /// <summary>
        /// Awaits both stream tasks, logs any error text, then turns the output into headers and
        /// body as the GET handler does, except that line endings are unified first.
        /// </summary>
        private async Task ProcessOutput(Task<string> awaitableStandardOutput, Task<string> awaitableStandardError, HttpContext context)
        {
            var standardOutput = await awaitableStandardOutput;
            var standardErrorData = await awaitableStandardError;
            if (!string.IsNullOrEmpty(standardErrorData))
            {
                Trace.WriteLine(
                    $"{DateTime.Now} - {nameof(PerlCgiMiddleware)} Perl Standard Error Stream: {standardErrorData}");
            }
            
            // CRLF is replaced before lone CR, so "a\r\nb" becomes "a\nb" and not "a\n\nb", whose
            // extra empty line would end the headers early.
            standardOutput = standardOutput.Replace("\r\n", "\n");
            standardOutput = standardOutput.Replace("\r", "\n");
            var temp = standardOutput.Split(new[] {"\n"}, StringSplitOptions.None);
            var headersEndIndex = temp.IndexOf(x => x == "");

            var headers = temp.Take(headersEndIndex);
            foreach (var header in headers)
            {
                var keyValuePair = header.Split(new[] {": "}, StringSplitOptions.None);
                context.Response.Headers[keyValuePair[0]] = keyValuePair[1];
            }

            // Body lines split on "\n" are joined back with Environment.NewLine.
            var pageContents = string.Join(Environment.NewLine, temp.Skip(headersEndIndex + 1))
                .TrimStart();

            context.Response.StatusCode = 200;
            await context.Response.WriteAsync(pageContents);
        }

        /// <summary>
        /// Builds the CGI variables for one request; SetPerlLib adds to the same dictionary, and
        /// ConfigureProcessStartInfo later merges it with the inherited environment.
        /// </summary>
        private IDictionary<string, string> ConfigureEnvironment(HttpContext httpContext, string localFilePath)
        {
            var environment = new Dictionary<string, string>();
            // Path plus query, e.g. "/survey/run.pl?id=5", serves as both REQUEST_URI and
            // SCRIPT_NAME.
            var path = httpContext.Request.Path + httpContext.Request.QueryString;

            environment["GATEWAY_INTERFACE"] = "CGI/1.1";
            environment["SERVER_NAME"] = "Lighthouse-Studio-" + ZaldeViaConstants.FullVersionUnderscores;
            environment["SERVER_SOFTWARE"] = environment["SERVER_NAME"];
            environment["SERVER_PROTOCOL"] = "HTTP/1.1";
            // The client address is always the IPv6 loopback, whatever the real caller.
            environment["REMOTE_ADDR"] = "::1";
            environment["HTTP_USER_AGENT"] = (string)httpContext.Request.Headers["User-Agent"];
            environment["REQUEST_METHOD"] = httpContext.Request.Method;
            environment["REQUEST_URI"] = path;
            environment["SCRIPT_NAME"] = path;
            environment["PATH"] = this.path;

            // Only the file-system values go through EncodeForPerl; the URL-derived values above
            // are passed as they are.
            var encodedDocumentRoot = EncodeForPerl(documentRoot);
            var encodedLocalFile = EncodeForPerl(localFilePath);
            var encodedLibraryPath = EncodeForPerl(libraryPath);

            // PATH_INFO carries the document root, not any extra path after the script name.
            environment["PATH_INFO"] = encodedDocumentRoot;
            environment["DOCUMENT_ROOT"] = encodedDocumentRoot;
            environment["PATH_TRANSLATED"] = encodedLocalFile;
            environment["LD_LIBRARY_PATH"] = encodedLibraryPath;
            environment["SCRIPT_FILENAME"] = encodedLocalFile;
            environment["BRASATEC_UTF16"] = "1";
            environment["BRASATEC_NO_PATH_CHECK"] = "1";


            return environment;
        }

        /// <summary>
        /// Same start order as the GET handler: both handlers go on before Start and before the
        /// BeginReadLine calls. The caller owns disposal of the returned process.
        /// </summary>
        private (Process, Task<string>, Task<string>) BootstrapProcess(ProcessStartInfo info)
        {
            var process = new Process {StartInfo = info};
            var awaitableStandardOutput = ConfigureStandardOutputAsync(process);
            var awaitableStandardError = ConfigureStandardErrorAsync(process);
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            return (process, awaitableStandardOutput, awaitableStandardError);
        }

        /// <summary>
        /// GetFullPath resolves '.' and '..' segments, and the separator appended to the root makes
        /// "C:/site2/x.pl" fail against root "C:/site"; the comparison ignores case. An empty root
        /// means the current directory, and any path GetFullPath rejects yields false.
        /// </summary>
        private bool IsWithinDocumentRoot(string localFilePath)
        {
            try
            {
                var root = Path.GetFullPath(string.IsNullOrEmpty(documentRoot) ? "." : documentRoot)
                    .TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                var fullPath = Path.GetFullPath(localFilePath);
                return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Re-reads the string's UTF-8 bytes with Encoding.Default; where that default is a
        /// single-byte code page, a two-byte character such as 'é' becomes two characters, one per
        /// byte.
        /// </summary>
        private static string EncodeForPerl(string value)
        {
            return Encoding.Default.GetString(Encoding.UTF8.GetBytes(value));
        }

        private void SetPerlLib(IDictionary<string, string> environment, HttpContext httpContext)
        {
            // We do it like this because path could be a URL that isn't the full local file path.
            var documentFolder = documentRoot + httpContext.Request.Path.Value;
            // Cut at the last '/', e.g. root "C:/site" and path "/survey/run.pl" give
            // "C:/site/survey", so Perl searches the script's own folder for modules.
            documentFolder = documentFolder.Substring(0, documentFolder.LastIndexOf('/'));
            var encodedDocumentFolder = EncodeForPerl(documentFolder);

            // Both variable names get the same folder.
            environment["PERL5LIB"] = encodedDocumentFolder;
            environment["PERLLIB"] = encodedDocumentFolder;
        }

        /// <summary>
        /// Runs Perl on the bare file name with the script's folder as working directory, e.g.
        /// "C:/site/survey/run.pl" gives the argument "run.pl" run from the survey folder; all
        /// three streams are redirected and output is decoded as UTF-8.
        /// </summary>
        private static ProcessStartInfo ConfigureProcessStartInfo(string processPath, string perlFileToExecute, IDictionary<string, string> environment)
        {
            var infoFi = new FileInfo(perlFileToExecute);
            var info = new ProcessStartInfo($"\"{processPath}\"");
            info.Arguments = $"\"{infoFi.Name}\"";
            info.WorkingDirectory = infoFi.DirectoryName;
            info.CreateNoWindow = true;
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.StandardErrorEncoding = Encoding.UTF8;
            info.StandardOutputEncoding = Encoding.UTF8;

            // A variable already inherited from this process keeps its old value after ours, e.g.
            // PATH becomes the Perl entries followed by the existing PATH.
            foreach (var keyValuePair in environment)
            {
                var value = keyValuePair.Value;
                if (info.EnvironmentVariables.ContainsKey(keyValuePair.Key))
                {
                    value += info.EnvironmentVariables[keyValuePair.Key];
                }
                info.EnvironmentVariables[keyValuePair.Key] = value;
            }

            return info;
        }

        /// <summary>
        /// Returns a task that completes with all output once the stream ends; the handler receives
        /// null Data at end of stream, and that is when the result is set. Every line gets
        /// Environment.NewLine, so the last line ends with one too.
        /// </summary>
        private Task<string> ConfigureStandardOutputAsync(Process process)
        {
            var standardOutputTask = new TaskCompletionSource<string>();
            process.EnableRaisingEvents = true;
            var standardOutputBuilder = new StringBuilder();
            process.OutputDataReceived += (sender, args) =>
            {
                if (args.Data != null)
                {
                    standardOutputBuilder.AppendLine(args.Data);
                    return;
                }

                var standardOutputData = standardOutputBuilder.ToString();
                standardOutputTask.SetResult(standardOutputData);
            };

            return standardOutputTask.Task;
        }

        /// <summary>
        /// Works like ConfigureStandardOutputAsync but for standard error; the result is an empty
        /// string when the script writes nothing there.
        /// </summary>
        private Task<string> ConfigureStandardErrorAsync(Process process)
        {
            var standardErrorTask = new TaskCompletionSource<string>();
            process.EnableRaisingEvents = true;
            var standardErrorBuilder = new StringBuilder();
            process.ErrorDataReceived += (sender, args) =>
            {
                if (args.Data != null)
                {
                    standardErrorBuilder.AppendLine(args.Data);
                    return;
                }

                var standardOutputData = standardErrorBuilder.ToString();
                standardErrorTask.SetResult(standardOutputData);
            };

            return standardErrorTask.Task;
        }
    }
}
