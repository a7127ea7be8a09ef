/*
 * Keeps a single local web server per instance. It is started lazily the first time PortNumber is
 * read and torn down when the served project folders change or Stop is called. UseProjectFolders
 * records the folder pair, PortNumber starts the server from that pair through
 * LocalWebServerFactory, and Stop disposes it. All three take _serverLock, so Start runs only
 * while that lock is held. A failed start is remembered, and later reads rethrow that same error
 * until Stop or a change of folders clears it.
 */
using System;
using System.Runtime.ExceptionServices;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl;

namespace BRASATEC.Desktop.LocalServer.LighthouseStudio
{
    /// <summary>
    /// One local web server per Lighthouse Studio instance, rooted at the project
    /// that instance has open.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class LocalTestServer : ILocalTestServer
    {
        /// <summary>
        /// Guards _server, _startFailure and both folder fields; each public member takes it before
        /// touching them.
        /// </summary>
        readonly object _serverLock = new object();
        readonly ILighthouseApplication _application;
        LocalServerInfo _server;
        /// <summary>
        /// Set only by a failure inside Start's try block and cleared by Stop; while set,
        /// PortNumber rethrows it with its original stack trace instead of trying to start again.
        /// </summary>
        ExceptionDispatchInfo _startFailure;
        string _localTestFolderRoot;
        string _projectFolder;

        public LocalTestServer(ILighthouseApplication application)
        {
            _application = application;
        }

        public int PortNumber
        {
            get
            {
                lock (_serverLock)
                {
                    if (_server == null)
                    {
                        // Rethrow startup failures so a broken project surfaces its real
                        // error instead of the less helpful "no project is open" message.
                        _startFailure?.Throw();
                        // Start takes no lock itself and relies on this caller already holding
                        // _serverLock; on success _server is set, so later reads skip this branch.
                        Start();
                    }
                    return _server.PortNumber;
                }
            }
        }

        public void UseProjectFolders(string localTestFolderRoot, string projectFolder)
        {
            lock (_serverLock)
            {
                // Re-pointing is a no-op while this instance is on the same project; only a
                // change in the project being served cycles the server.
                if (string.Equals(_localTestFolderRoot, localTestFolderRoot, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(_projectFolder, projectFolder, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
                // The new folders take effect on the next PortNumber read, because Stop leaves
                // _server null and Start reads these fields.
                _localTestFolderRoot = localTestFolderRoot;
                _projectFolder = projectFolder;
                Stop();
            }
        }

        public void Stop()
        {
            lock (_serverLock)
            {
                // The null-conditional covers both the case with no server and a server whose host
                // was already cleared.
                if (_server?.Server != null)
                {
                    System.Diagnostics.Trace.WriteLine("Closing local test server.");
                    _server.Server.Dispose();
                    _server.Server = null;
                }
                _server = null;
                // Clearing the recorded failure lets the next PortNumber read attempt a fresh
                // start.
                _startFailure = null;
            }
        }

        void Start()
        {
            // This check and the Perl folder lookup sit outside the try, so their errors are not
            // stored in _startFailure and are thrown afresh on every read.
            if (string.IsNullOrEmpty(_localTestFolderRoot))
            {
                throw new LocalWebServerException("The local web server cannot be started because no project is open.");
            }
            var perlFolder = _application.GetPerlInterpreterFolder();
            try
            {
                System.Diagnostics.Trace.WriteLine($"Path is: {_projectFolder}");
                System.Diagnostics.Trace.WriteLine($"Perl folder is: {perlFolder}");
                System.IO.Directory.CreateDirectory(_localTestFolderRoot);

                // Settings are loaded on each start, ahead of reading the preferred port and
                // whether other ports may be tried.
                _application.ApplicationSettings.Load();
                var preferredPortNumber = _application.ApplicationSettings.GetSetting("Application_Settings.LocalWebPortNumber", 47041);
                var lookForRandomPortNumber = _application.ApplicationSettings.GetSetting("Application_Settings.LookForRandomPortNumber", true);

                // The local test root becomes the document root and the project folder becomes the
                // no-cache static folder, with library previews served from the user data folder
                // under /LibraryPreview.
                _server = LocalWebServerFactory.Create(
                    _application.GetApplicationFolder(),
                    _localTestFolderRoot,
                    _projectFolder,
                    perlFolder,
                    preferredPortNumber,
                    lookForRandomPortNumber,
                    System.IO.Path.Combine(_application.GetUserApplicationDataFolder(false), "LibraryPreview"),
                    "LibraryPreview"
                );
            }
            catch (Exception exc)
            {
                // Capturing before the rethrow lets PortNumber later raise this exact exception
                // with its original stack trace.
                _startFailure = ExceptionDispatchInfo.Capture(exc);
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - {exc}\n{_projectFolder}\n{perlFolder}");
                throw;
            }
        }
    }
}
