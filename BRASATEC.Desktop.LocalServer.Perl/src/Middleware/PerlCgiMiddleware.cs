/*
 * Runs Perl scripts under a document root as CGI programs. GET and POST are answered here, and any
 * other method gets 400. Both handlers map the request path to a file, return 404 for anything
 * outside the root or missing, build CGI variables with ConfigureEnvironment and SetPerlLib, and
 * start perl.exe through ConfigureProcessStartInfo with all streams redirected. Event-driven
 * readers gather standard output and error until end of stream. Leading "Name: value" output lines
 * become response headers, and the rest is written as the body with status 200. An aborted request
 * kills the process, and standard error is logged before disposal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using BRASATEC.Desktop.LocalServer.Perl.Extensions;
using BRASATEC.Extensions.Core;


namespace BRASATEC.Desktop.LocalServer.Perl.Middleware {
  [ExcludeFromCodeCoverage]
  public class PerlCgiMiddleware {
    private readonly RequestDelegate _next;
    /// <summary>
    /// Handed to every script unchanged as the MaxDiffDesignerBaseUrl variable.
    /// </summary>
    private readonly string _maxDiffDesignerUrl;
    /// <summary>
    /// Perl lib folder with forward slashes, exported as LD_LIBRARY_PATH.
    /// </summary>
    private readonly string _libraryPath;
    private readonly string _perlExePath;

    /// <summary>
    /// Root that all request paths are resolved against, kept with forward slashes;
    /// IsInsideDocumentRoot checks each resolved file against it.
    /// </summary>
    private readonly string _documentRoot;
    /// <summary>
    /// Folder list put in front of the child's PATH; each folder ends in ';' so the inherited PATH
    /// can follow directly.
    /// </summary>
    private readonly string _path;


    public PerlCgiMiddleware(RequestDelegate next, string documentRoot, string perlDirectory, string maxDiffDesignerUrl) {
      _next = next;
      _maxDiffDesignerUrl = maxDiffDesignerUrl;
      // Example: perlDirectory C:\Perl gives C:/Perl/site/bin;C:/Perl/bin;C:/Perl/c/bin; on
      // Windows.
      _path = Path.Combine(perlDirectory, "site", "bin").Replace('\\', '/') + ";" +
              Path.Combine(perlDirectory, "bin").Replace('\\', '/') + ";" +
              Path.Combine(perlDirectory, "c", "bin").Replace('\\', '/') + ";";
      _libraryPath = Path.Combine(perlDirectory, "lib").Replace('\\', '/');
      _perlExePath = Path.Combine(perlDirectory, "bin", "perl.exe");
      // documentRoot must not be null, since Replace is called on it here.
      _documentRoot = documentRoot.Replace('\\', '/');
    }


    /// <summary>
    /// Every request reaching this middleware is answered here; unsupported methods get 400 with an
    /// empty body.
    /// </summary>
    public async Task Invoke(HttpContext httpContext) {
      switch (httpContext.Request.Method) {
        // The GET request send the raw text immediately to the response.
        case "GET":
          await HandleGetRequest(httpContext).ConfigureAwait(false);
          break;
        // The POST request only sends the raw text if no parsing error occurs.
        case "POST":
          await HandlePostRequest(httpContext).ConfigureAwait(false);
          break;
        default:
          httpContext.Response.StatusCode = 400;
          break;
      }
    }

    private async Task HandleGetRequest(HttpContext httpContext) {
      // The leading '/' is trimmed because Path.Combine returns a rooted second argument
      // unchanged, which would drop the document root.
      var pathSegment = httpContext.Request.Path.Value.TrimStart('/');
      var localFilePath = Path.Combine(_documentRoot, pathSegment).Replace('\\', '/');
      // Rejects missing files and paths such as /../x.pl that resolve outside the root, before any
      // process starts.
      if (!IsInsideDocumentRoot(localFilePath) || !File.Exists(localFilePath)) {
        httpContext.Response.StatusCode = 404;
        return;
      }

      var environment = ConfigureEnvironment(httpContext, localFilePath);
      SetPerlLib(environment, httpContext);


      Process process = null;
      Task<string> awaitableStandardError = null;
      // process stays null until it is assigned below, so an abort before that kills nothing; the
      // registration is removed when the using block ends.
      using (httpContext.RequestAborted.Register(() => { process?.Kill(); })) {
        try {
          var info = ConfigureProcessStartInfo(_perlExePath, localFilePath, environment);
          // There doesn't appear to be a way to distinguish between a question mark as the last character and no question mark 
          if (httpContext.Request.QueryString.HasValue) {
            // Substring(1) drops the leading '?', so ?a=1&b=2 becomes a=1&b=2.
            info.Environment["QUERY_STRING"] = httpContext.Request.QueryString.Value.Substring(1);
          }

          process = new Process { StartInfo = info };
          // The output handler is attached before Start and the error handler after it; no data is
          // lost because events only flow once BeginOutputReadLine or BeginErrorReadLine is
          // called.
          var awaitableStandardOutput = ConfigureStandardOutputAsync(process);
          process.Start();
          awaitableStandardError = ConfigureStandardErrorAsync(process);
          process.BeginErrorReadLine();

          //We don't need to write to the standard input for a get.
          process.BeginOutputReadLine();
          // Parse the headers from the output.
          var standardOutput = (await awaitableStandardOutput.ConfigureAwait(false)).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
          // newLineSequence counts consecutive blank lines, while lastIndex counts every line
          // consumed, blanks included, so Skip(lastIndex) starts at the line that ended the
          // headers.
          var newLineSequence = 0;
          // Example: lines 'Content-Type: text/html', '', '<html>' set one header, count the blank
          // (lastIndex 2), then break on '<html>', which lacks ': ', so the body is '<html>' plus
          // a trailing line break.
          int lastIndex = 0;
          // Headers end at two blank lines in a row, or at a blank line followed by a line
          // without ": ", which is then the first body line.
          foreach (var line in standardOutput) {
            if (newLineSequence > 1 || (newLineSequence > 0 && !line.Contains(": "))) {
              break;
            }

            lastIndex++;
            if (string.IsNullOrWhiteSpace(line)) {
              newLineSequence++;
              continue;
            }

            newLineSequence = 0;

            // A non-blank header line must contain ': '; otherwise the split yields one element,
            // splitHeader[1] throws, and the catch logs and rethrows. A repeated header name keeps
            // its last value.
            var splitHeader = line.Split(new[] { ": " }, 2, StringSplitOptions.None);
            httpContext.Response.Headers[splitHeader[0]] = splitHeader[1];
          }

          // The body starts at the line that ended the headers; TrimStart removes any blank
          // lines left.
          var responseBody =
            string.Join("\r\n", standardOutput.Skip(lastIndex)).TrimStart();

          // Status is always 200 on this path; a Status line from the script is copied as an
          // ordinary header.
          httpContext.Response.StatusCode = 200;
          httpContext.Response.Headers["Date"] = DateTimeOffset.UtcNow.ToString();
          await httpContext.Response.WriteAsync(responseBody).ConfigureAwait(false);
        } catch (Exception ex) {
          // Logs the request and the Perl environment, then rethrows; the finally block still
          // awaits standard error and disposes the process.
          Trace.WriteLine(
            $"{DateTime.Now} Exception: {ex}\nGET Request: {httpContext.Request.FullUriString()}\nPerl Environment: {environment.Join()}");
          throw;
        } finally {
          if (process != null) {
            // Standard error is read alongside output, and the log is written before the
            // process is disposed.
            var standardError = awaitableStandardError == null ? null : await awaitableStandardError.ConfigureAwait(false);
            // The error task completes only at end of the error stream, so awaiting it also waits
            // for that stream to close.
            if (!string.IsNullOrEmpty(standardError)) {
              Trace.WriteLine($"{DateTime.Now} {nameof(PerlCgiMiddleware)} Perl Standard Error Stream: {standardError}");
            }

            process.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// Uses the same path checks as GET, then requires a Content-Length header that parses as a
    /// non-zero long. A missing, unparsable or zero value gives 400 before any process starts.
    /// </summary>
    private async Task HandlePostRequest(HttpContext httpContext) {
      var pathSegment = httpContext.Request.Path.Value.TrimStart('/');
      var localFilePath = Path.Combine(_documentRoot, pathSegment).Replace('\\', '/');
      if (!IsInsideDocumentRoot(localFilePath) || !File.Exists(localFilePath)) {
        httpContext.Response.StatusCode = 404;
        return;
      }

      var contentLength = httpContext.Request.Headers["Content-Length"].ToString();

      if (string.IsNullOrEmpty(contentLength)) {
        httpContext.Response.StatusCode = 400;
        return;
      }


      if (!long.TryParse(contentLength, out var contentLengthLong)) {
        httpContext.Response.StatusCode = 400;
        return;
      }

      if (contentLengthLong == 0) {
        httpContext.Response.StatusCode = 400;
        return;
      }

      // Date is set here, before the script runs, whereas GET sets it after the output is parsed.
      httpContext.Response.Headers["Date"] = DateTimeOffset.UtcNow.ToString();
      var environment = ConfigureEnvironment(httpContext, localFilePath);
      SetPerlLib(environment, httpContext);


      string postBody = null;
      Process process = null;
      Task<string> awaitableStandardError = null;
      using (httpContext.RequestAborted.Register(() => { process?.Kill(); })) {
        try {
          var info = ConfigureProcessStartInfo(_perlExePath, localFilePath, environment);
          // CONTENT_LENGTH is the header text as received, and CONTENT_TYPE is fixed to form
          // encoding whatever the request declared.
          info.Environment["CONTENT_LENGTH"] = contentLength;
          info.Environment["CONTENT_TYPE"] = "application/x-www-form-urlencoded";
          process = new Process { StartInfo = info };
          var awaitableStandardOutput = ConfigureStandardOutputAsync(process);

          process.Start();
          awaitableStandardError = ConfigureStandardErrorAsync(process);
          process.BeginErrorReadLine();
          Trace.WriteLine("Process started!!!");
          // The whole request body is read into one string, and only after the script has started.
          postBody = await new StreamReader(httpContext.Request.Body).ReadToEndAsync().ConfigureAwait(false);

          await process.StandardInput.WriteAsync(postBody).ConfigureAwait(false);
          Trace.WriteLine("Wrote to standard input");
          // Closing standard input gives the script end-of-file after the body.
          process.StandardInput.Close();
          Trace.WriteLine("Awaiting output");
          // Output reading begins only after the body is written, so the output task cannot
          // complete before this call.
          process.BeginOutputReadLine();
          var standardOutput = await awaitableStandardOutput.ConfigureAwait(false);
          Trace.WriteLine("Standard Output: " + standardOutput);
          var standardOutputLines = standardOutput.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

          // Download branch, taken when both markers appear anywhere in the output. Headers stop
          // at the first blank or ': '-less line, and Skip(pieces + 1) also drops the blank
          // separator. For example, two headers, a blank and 'data' give pieces 2 and the body
          // 'data' plus a line break.
          if (standardOutput.Contains("Content-Type: application/octet-stream;") &&
              standardOutput.Contains("Content-Disposition: attachment;")) {
            var pieces = 0;
            foreach (var line in standardOutputLines) {
              if (string.IsNullOrWhiteSpace(line) || !line.Contains(": ")) {
                break;
              }

              pieces++;
              var splitHeader = line.Split(new[] { ": " }, 2, StringSplitOptions.None);
              httpContext.Response.Headers[splitHeader[0]] = splitHeader[1];
            }

            var responseBody =
              string.Join("\r\n", standardOutputLines.Skip(pieces + 1)).TrimStart();
            httpContext.Response.StatusCode = 200;
            Trace.WriteLine("Writing response: " + responseBody);
            await httpContext.Response.WriteAsync(responseBody).ConfigureAwait(false);
            return;
          }

          // Parse the headers from the output.
          var standardErrorLines = standardOutput.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
          var newLineSequence = 0;
          int lastIndex = 0;
          foreach (var line in standardErrorLines) {
            if (newLineSequence > 1 || (newLineSequence > 0 && !line.Contains(": "))) {
              break;
            }

            lastIndex++;
            if (string.IsNullOrWhiteSpace(line)) {
              newLineSequence++;
              continue;
            }

            newLineSequence = 0;

            var splitHeader = line.Split(new[] { ": " }, 2, StringSplitOptions.None);
            httpContext.Response.Headers[splitHeader[0]] = splitHeader[1];
          }

          var responseBodyLines =
            string.Join("\r\n", standardErrorLines.Skip(lastIndex)).TrimStart();

          httpContext.Response.StatusCode = 200;
          Trace.WriteLine("Writing response: " + responseBodyLines);
          await httpContext.Response.WriteAsync(responseBodyLines).ConfigureAwait(false);
        } catch (Exception ex) {
          // postBody is still null if the failure happened before the body was read.
          Trace.WriteLine(
            $"{DateTime.Now} Exception: {ex}\nPOST Request: {httpContext.Request.FullUriString()}\nPOST Body: {postBody ?? "Not read yet when exception occurred."}\nPerl Environment: {environment.Join()}");
          throw;
        } finally {
          if (process != null) {
            var standardError = awaitableStandardError == null ? null : await awaitableStandardError.ConfigureAwait(false);
            if (!string.IsNullOrEmpty(standardError)) {
              Trace.WriteLine($"{DateTime.Now} {nameof(PerlCgiMiddleware)} Perl Standard Error Stream: {standardError}");
            }

            process.Dispose();
          }
        }
      }
    }

    /// <summary>
    ///   From <a href="https://en.wikipedia.org/wiki/List_of_HTTP_header_fields#Internal" >List of HTTP header fields -
    ///     Internal</a> and <a href="https://en.wikipedia.org/wiki/Common_Gateway_Interface#Meta-variables">Common Gateway
    ///     Interface - Meta-variables </a>
    /// </summary>
    private IDictionary<string, string> ConfigureEnvironment(HttpContext httpContext, string localFilePath) {
      // Builds the CGI variables for one request; ConfigureProcessStartInfo later merges them into
      // the child's environment.
      IDictionary<string, string> dictionary = new Dictionary<string, string>();
      // Path plus query string, e.g. /cgi/a.pl?x=1, used for both REQUEST_URI and SCRIPT_NAME.
      var originalUrl = httpContext.Request.Path + httpContext.Request.QueryString;
      //CGI Variable
      dictionary["GATEWAY_INTERFACE"] = "CGI/1.1";
      dictionary["SERVER_NAME"] = "Lighthouse-Studio";
      dictionary["SERVER_SOFTWARE"] = dictionary["SERVER_NAME"];
      dictionary["SERVER_PROTOCOL"] = "HTTP/1.1";

      // The remote address is always the IPv6 loopback.
      dictionary["REMOTE_ADDR"] = "::1";
      // StringValues converts implicitly to a string, with several values joined by commas.
      dictionary["HTTP_USER_AGENT"] = httpContext.Request.Headers["User-Agent"];
      dictionary["REQUEST_METHOD"] = httpContext.Request.Method;
      dictionary["REQUEST_URI"] = originalUrl;
      dictionary["SCRIPT_NAME"] = originalUrl;
      dictionary["PATH"] = _path;

      //From https://www.w3.org/CGI/Environment.html
      // *******************************************************
      // These are BYTE STRINGS, NOT CHARACTER STRINGS.
      // They will only contain UTF-8 Characters in Bytes.
      // If you need a UNICODE CHARACTER STRING, you will need
      // to decode the byte string after you convert it to unicode.
      // *******************************************************

      var relativeFilePath = EncodeForPerl(_documentRoot);
      var localFileByteString = EncodeForPerl(localFilePath);
      var librariesByteString = EncodeForPerl(_libraryPath);

      // PATH_INFO and DOCUMENT_ROOT both receive the encoded document root.
      dictionary["PATH_INFO"] = relativeFilePath;
      dictionary["DOCUMENT_ROOT"] = relativeFilePath;
      dictionary["PATH_TRANSLATED"] = localFileByteString;
      dictionary["LD_LIBRARY_PATH"] = librariesByteString;
      dictionary["SCRIPT_FILENAME"] = localFileByteString;
      dictionary["BRASATEC_UTF16"] = "1";
      dictionary["BRASATEC_NO_PATH_CHECK"] = "1";
      dictionary["MaxDiffDesignerBaseUrl"] = _maxDiffDesignerUrl;
      return dictionary;
    }


    private (Process, Task<string>, Task<string>) BootstrapProcess(ProcessStartInfo info) {
      // Create the process with the given start info
      var process = new Process {
        StartInfo = info
      };

      var awaitableStandardOutput = ConfigureStandardOutputAsync(process);
      var awaitableStandardError = ConfigureStandardErrorAsync(process);

      process.Start();
      process.BeginOutputReadLine();
      process.BeginErrorReadLine();
      return (process, awaitableStandardOutput, awaitableStandardError);
    }

    /// <summary>
    /// Encodes the text as UTF-8 bytes and decodes them with Encoding.Default. Where Default is a
    /// single-byte code page, each UTF-8 byte becomes one character, so 'é' turns into two
    /// characters carrying its byte sequence.
    /// </summary>
    private static string EncodeForPerl(string value) {
      return Encoding.Default.GetString(Encoding.UTF8.GetBytes(value));
    }

    /// <summary>
    /// Resolves both paths to absolute form and checks for a case-insensitive prefix. The appended
    /// separator stops C:/site matching C:/site2/x.pl. Example: C:/site/../a.pl resolves to
    /// C:\a.pl, which fails. Any exception from GetFullPath yields false, and so a 404.
    /// </summary>
    private bool IsInsideDocumentRoot(string filePath) {
      try {
        var root = Path.GetFullPath(string.IsNullOrEmpty(_documentRoot) ? "." : _documentRoot);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
            !root.EndsWith(Path.AltDirectorySeparatorChar.ToString())) {
          root += Path.DirectorySeparatorChar;
        }

        var fullPath = Path.GetFullPath(filePath);
        return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
      } catch (Exception) {
        return false;
      }
    }

    /// <summary>
    /// Points PERL5LIB and PERLLIB at the script's folder. Example: root C:/site with path
    /// /cgi/a.pl gives C:/site/cgi.
    /// </summary>
    private void SetPerlLib(IDictionary<string, string> environment, HttpContext httpContext) {
      // Update the PERL5LIB environment variable so that libraries can be loaded locally
      var path = _documentRoot + httpContext.Request.Path.Value;
      path = path.Substring(0, path.LastIndexOf('/'));
      var encodedPath = EncodeForPerl(path);
      environment["PERL5LIB"] = encodedPath; // This is #1 priority
      environment["PERLLIB"] = encodedPath;
    }

    /// <summary>
    /// Runs perl.exe with the bare script file name as argument and the script's folder as working
    /// directory, so the name resolves there; both outputs are decoded as UTF-8.
    /// </summary>
    private static ProcessStartInfo ConfigureProcessStartInfo(string processPath, string perlFileToExecute, IDictionary<string, string> environment) {
      // set the arguments to be the same as could be used from the command line
      // to execute the perl file

      var fileInfo = new FileInfo(perlFileToExecute);
      // The path goes in unquoted: Process.Start passes it whole, spaces included.
      var info = new ProcessStartInfo(processPath) {
        // passes in script name as the first argument
        Arguments = fileInfo.Name,
        WorkingDirectory = fileInfo.DirectoryName,
        // These settings are required
        CreateNoWindow = true,
        UseShellExecute = false,
        // This needs to be set so the app is able to
        // read the data for the process from the process
        // object
        RedirectStandardError = true,
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
        StandardErrorEncoding = Encoding.UTF8,
        StandardOutputEncoding = Encoding.UTF8
      };

      // Each value goes first, with any inherited value of the same name appended directly after
      // it. Because _path ends in ';', PATH becomes the Perl folders followed by the inherited
      // PATH.
      foreach (var entry in environment) {
        var value = entry.Value;
        if (info.EnvironmentVariables.ContainsKey(entry.Key)) {
          value += info.EnvironmentVariables[entry.Key];
        }

        info.EnvironmentVariables[entry.Key] = value;
      }

      return info;
    }

    /// <summary>
    /// Returns a task that completes with all of standard output when the handler sees null Data,
    /// which marks end of stream. AppendLine ends each line with Environment.NewLine, matching the
    /// split the callers use. Must be attached before BeginOutputReadLine.
    /// </summary>
    private Task<string> ConfigureStandardOutputAsync(Process process) {
      // Set up the output to read the data from the Perl process asynchronously
      // registers an event handler for the process's standard output
      var standardOutputTask = new TaskCompletionSource<string>();

      process.EnableRaisingEvents = true;
      var standardOutputBuilder = new StringBuilder();
      process.OutputDataReceived += (sender, args) => {
        if (args.Data != null) {
          standardOutputBuilder.AppendLine(args.Data);
        } else {
          var standardOutput = standardOutputBuilder.ToString();
          standardOutputTask.SetResult(standardOutput);
        }
      };
      return standardOutputTask.Task;
    }

    /// <summary>
    /// Same pattern for standard error; the request handlers await this task in their finally
    /// blocks to log the text.
    /// </summary>
    private Task<string> ConfigureStandardErrorAsync(Process process) {
      var standardErrorTask = new TaskCompletionSource<string>();
      process.EnableRaisingEvents = true;
      var standardErrorBuilder = new StringBuilder();
      process.ErrorDataReceived += (sender, args) => {
        if (args.Data != null) {
          standardErrorBuilder.AppendLine(args.Data);
        } else {
          var standardError = standardErrorBuilder.ToString();
          standardErrorTask.SetResult(standardError);
        }
      };
      return standardErrorTask.Task;
    }
  }
}
