/*
 * Builds and starts the Kestrel host behind the local test server and picks the port it listens
 * on. Create first makes sure the script library copy has begun, then loops: BuildWebServer
 * configures a host for one URL, Start binds it, and an address-in-use failure moves on to a port
 * found by FindAvailablePortNumber, which probes with IsPortAvailable. IsAddressInUse decides
 * which start failures count as a taken port. Static locks guard the shared random generator and
 * the one-time library copy task, which every caller in the process shares.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Middleware;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Design.MaxDiff.Validation.Core;
using BRASATEC.Extensions.File.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.LocalServer.LighthouseStudio
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public static class LocalWebServerFactory
    {
        /// <summary>
        /// Random is not thread-safe, so each draw from PortSelectionRandom happens under this
        /// lock.
        /// </summary>
        static readonly object PortSelectionLock = new object();
        static readonly Random PortSelectionRandom = new Random();
        static readonly object ScriptLibraryLock = new object();
        /// <summary>
        /// Created once under ScriptLibraryLock, then returned to every later caller, including
        /// callers passing a different applicationFolder.
        /// </summary>
        static Task _scriptLibraryReady;

        /// <summary>
        /// Machine-wide location from which the /build mapping serves the Studio script library.
        /// </summary>
        public static string LocalScriptLibraryPath { get; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Valletec Software",
            "Lighthouse Studio",
            "Script Library");

        /// <summary>Creates and starts a web server, trying preferredPortNumber first and then random ports within the allowed range.</summary>
        public static LocalServerInfo Create(
            string applicationFolder, string documentRoot, string staticFilesNoCacheDirectory, string perlDirectory,
            int preferredPortNumber, bool lookForRandomPort,
            string questionLibraryPreviewPath, string questionLibraryPreviewFolderName)
        {
            try
            {
                // The returned task is not awaited, so the host can start and serve /build while
                // files are still being copied.
                EnsureScriptLibraryReady(applicationFolder);

                // The probe in FindAvailablePortNumber releases the port before the web
                // server binds it, so another process can win that race. Retry on a fresh
                // port instead of failing outright.
                var failedPortNumbers = new HashSet<int>();
                var portNumber = preferredPortNumber;
                const int maxAttempts = 10;
                for (var attempt = 1; attempt <= maxAttempts; attempt++)
                {
                    // Each tried port, starting with the preferred one, is recorded so the random
                    // search never offers it again within this call.
                    failedPortNumbers.Add(portNumber);
                    var url = $"http://localhost:{portNumber}";
                    System.Diagnostics.Trace.WriteLine($"URL: {url}");

                    var server = BuildWebServer(url, applicationFolder, documentRoot, staticFilesNoCacheDirectory, perlDirectory, questionLibraryPreviewPath, questionLibraryPreviewFolderName);
                    try
                    {
                        server.Start();
                    }
                    catch (Exception exc) when (IsAddressInUse(exc))
                    {
                        // The host that failed to bind is disposed before a new one is built for
                        // the next port.
                        server.Dispose();
                        // With random ports disabled, only the preferred port is tried and a taken
                        // port fails at once.
                        if (!lookForRandomPort)
                        {
                            throw new LocalWebServerException($"Could not create local web server on port {portNumber}.");
                        }

                        System.Diagnostics.Trace.WriteLine($"Port {portNumber} was taken before the server could bind it (attempt {attempt} of {maxAttempts}): {exc.Message}");
                        // If no other port in the range can be bound, FindAvailablePortNumber
                        // throws and the loop ends there.
                        portNumber = FindAvailablePortNumber(failedPortNumbers);
                        continue;
                    }

                    var addressFeature = server.ServerFeatures.Get<Microsoft.AspNetCore.Hosting.Server.Features.IServerAddressesFeature>();
                    // A host that started without any listening address is disposed and treated as
                    // a failure rather than returned.
                    if (addressFeature?.Addresses?.Any() != true)
                    {
                        server.Dispose();
                        throw new LocalWebServerException("Server failed to start - no listening addresses found");
                    }

                    System.Diagnostics.Trace.WriteLine("Kestrel Server listening on: " + string.Join(", ", addressFeature.Addresses));
                    return new LocalServerInfo
                    {
                        Server = server,
                        PortNumber = portNumber
                    };
                }

                // Reached only after ten address-in-use failures in a row, each followed by a
                // fresh probe.
                throw new LocalWebServerException($"Could not start the local web server: {maxAttempts} ports were free when they were checked and taken by another process before the server could bind them.");
            }
            catch (Exception exc) when (!(exc is LocalWebServerException))
            {
                // A LocalWebServerException passes through as thrown; any other failure is traced
                // in full, then rewrapped keeping only its message.
                System.Diagnostics.Trace.WriteLine("Exception when starting local web server: " + exc.Message + "|" + exc.StackTrace + "|" + exc.InnerException?.Message + "|" + exc.InnerException?.StackTrace);
                throw new LocalWebServerException(exc.Message);
            }
        }

        /// <summary>
        /// Copies the script templates out of the installed application into the shared
        /// library location in a background task, started once per process; later callers
        /// get the same task.
        /// </summary>
        public static Task EnsureScriptLibraryReady(string applicationFolder)
        {
            lock (ScriptLibraryLock)
            {
                if (_scriptLibraryReady == null)
                {
                    // The target folder is created synchronously under the lock, before the copy
                    // task is queued.
                    Directory.CreateDirectory(LocalScriptLibraryPath);
                    _scriptLibraryReady = Task.Run(() =>
                    {
                        PathHelpers.CopyFolder(
                            Path.Combine(applicationFolder, "Server", "build"),
                            LocalScriptLibraryPath,
                            true);
                    });
                }
                return _scriptLibraryReady;
            }
        }

        static IWebHost BuildWebServer(string url,
            string applicationFolder, string documentRoot, string staticFilesNoCacheDirectory, string perlDirectory,
            string questionLibraryPreviewPath, string questionLibraryPreviewFolderName) => new WebHostBuilder()
                .ConfigureServices(services =>
                {
                    // MVC gets JSON formatters, and the two designer services are registered with
                    // a per-request scope.
                    services.AddMvcCore().SetCompatibilityVersion(CompatibilityVersion.Version_2_1).AddJsonFormatters();
                    services.AddScoped<IMaxDiffDesigner, MaxDiffDesigner>();
                    services.AddScoped<IMaxDiffDesignerTimeOut, MaxDiffDesignerTimeOut>();
                })
                .UseKestrel()
                .UseContentRoot(documentRoot)
                .UseUrls(url)
                .Configure(app =>
                {
                    // Middleware runs in registration order, so the error handler, added first,
                    // wraps every later stage.
                    app.UseMiddleware<ErrorHandlerMiddleware>();
                    // MVC sits ahead of every file and script stage, so a request matched by a
                    // controller route never reaches them.
                    app.UseMvc();
                    // Map strips the /build prefix and does not rejoin the main pipeline, so the
                    // empty RequestPath serves the library root and a missing file under /build
                    // ends in this branch.
                    app.Map("/build", localApp =>
                    {
                        localApp.UseStaticFiles(new StaticFileOptions
                        {
                            FileProvider = new PhysicalFileProvider(LocalScriptLibraryPath),
                            RequestPath = "",
                            OnPrepareResponse = file =>
                            {
                                // Required for debug.html in Script Library
                                // https://web.dev/reporting-errors-in-es-modules/
                                file.Context.Response.Headers["Access-Control-Allow-Origin"] = "null";
                            }
                        });
                    });
                    // Paths are lowercased before matching, so PERLTOOLS.PL matches as well; this
                    // rule comes before the general .pl rule so these requests reach the
                    // middleware rooted at the application's cgi-bin folder first.
                    app.UseWhen(httpContext =>
                        {
                            bool retVal = false;
                            string path = (httpContext.Request.Path.HasValue == true) ? httpContext.Request.Path.Value.ToLower() : null;
                            if((path != null) && path.EndsWith("perltools.pl"))
                            {
                                retVal = true;
                            }
                            return retVal;
                        },
                        appWhen =>
                        {
                            appWhen.UseMiddleware<PerlCgiMiddleware>(Path.Combine(applicationFolder, "Server", "cgi-bin"), perlDirectory, url);
                        }
                    );
                    // Any .pl or .cgi path, also compared in lower case, is handed to the
                    // middleware rooted at the document root.
                    app.UseWhen(httpContext =>
                        {
                            bool retVal = false;
                            string path = (httpContext.Request.Path.HasValue == true) ? httpContext.Request.Path.Value.ToLower() : null;
                            if(path != null)
                            {
                                if(path.EndsWith(".pl") || path.EndsWith(".cgi"))
                                {
                                    retVal = true;
                                }
                            }
                            return retVal;
                        },
                        appWhen => 
                        {
                            appWhen.UseMiddleware<PerlCgiMiddleware>(documentRoot, perlDirectory, url);
                        }
                    );
                    // Shared by both static folders below; the headers tell browsers and proxies
                    // not to store project or preview files.
                    Action<StaticFileResponseContext> noCacheResponse = staticFilesContext =>
                    {
                        staticFilesContext.Context.Response.Headers["Cache-Control"] = "public, no-store, max-age=0, s-maxage=0";
                        staticFilesContext.Context.Response.Headers["Vary"] = "*";
                        staticFilesContext.Context.Response.Headers["Expires"] = "-1";
                    };
                    // Serves the project folder at the site root with the no-cache headers.
                    app.UseStaticFiles(new StaticFileOptions()
                    {
                        FileProvider = new PhysicalFileProvider(staticFilesNoCacheDirectory),
                        OnPrepareResponse = noCacheResponse
                    });

                    // PhysicalFileProvider needs its root folder to exist, so the preview folder
                    // is created while the pipeline is being built.
                    if(Directory.Exists(questionLibraryPreviewPath) == false)
                    {
                        Directory.CreateDirectory(questionLibraryPreviewPath);
                    }
                    // Preview files are reached under /{questionLibraryPreviewFolderName}; for
                    // example, /LibraryPreview/x.html maps to x.html in
                    // questionLibraryPreviewPath.
                    app.UseStaticFiles(new StaticFileOptions()
                    {
                        FileProvider = new PhysicalFileProvider(questionLibraryPreviewPath),
                        RequestPath = new PathString("/" + questionLibraryPreviewFolderName),
                        OnPrepareResponse = noCacheResponse
                    });
                })
                .Build();

        static int FindAvailablePortNumber(ICollection<int> portNumbersToSkip)
        {
            // Candidate ports run from 45000 to 48000 inclusive, 3001 in all.
            var totalPortNumbers = 3001;
            var seed = 0;
            lock (PortSelectionLock)
            {
                // A random starting offset spreads concurrent callers across the range, and the
                // walk then wraps around.
                seed = PortSelectionRandom.Next(totalPortNumbers);
            }

            for (var itr = 0; itr < totalPortNumbers; itr++)
            {
                // Example: seed 2999 gives 47999, then 48000, then 45000 at itr 2, so each port in
                // the range is visited exactly once.
                var portNumber = 45000 + ((seed + itr) % totalPortNumbers);
                if (portNumbersToSkip.Contains(portNumber)) continue;
                // Ports Create has already tried are skipped without probing.
                if (IsPortAvailable(portNumber)) return portNumber;
            }

            throw new LocalWebServerException("Could not find any available port for local web server.");
        }

        static bool IsPortAvailable(int portNumber)
        {
            try
            {
                // Probes only IPv4 loopback; the socket is disposed on leaving, which frees the
                // port before Kestrel binds it and leaves the window Create retries around.
                using (var socket = new System.Net.Sockets.Socket(
                    System.Net.Sockets.AddressFamily.InterNetwork,
                    System.Net.Sockets.SocketType.Stream,
                    System.Net.Sockets.ProtocolType.Tcp))
                {
                    socket.Bind(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, portNumber));
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                // Any socket error, not only address-in-use, marks the port as unavailable.
                return false;
            }
        }

        static bool IsAddressInUse(Exception exception)
        {
            // Walks the InnerException chain and recurses into each inner exception of an
            // AggregateException, so a SocketException nested at any depth counts.
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current is System.Net.Sockets.SocketException socketException && socketException.SocketErrorCode == System.Net.Sockets.SocketError.AddressAlreadyInUse)
                {
                    return true;
                }
                if (current is AggregateException aggregateException && aggregateException.InnerExceptions.Any(IsAddressInUse))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
