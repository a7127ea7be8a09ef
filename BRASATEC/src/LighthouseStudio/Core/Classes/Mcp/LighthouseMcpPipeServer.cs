using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe;
using BRASATEC.LighthouseStudio.Core.Classes.AI;
using BRASATEC.Shared.FeatureFlags;

namespace LighthouseStudio.Core.Classes.Mcp
{
    /// <summary>
    /// Named pipe server that runs inside the running Lighthouse Studio instance
    /// and serves tool definitions and tool execution requests from the MCP client.
    /// Each instance registers its own uniquely-named pipe (keyed by its own
    /// process id) and, by default, one additional well-known shared pipe that
    /// natural-language requests can target.
    ///
    /// Since the MCP core feature has no dedicated feature flag; this server is
    /// gated behind the existing AIPromptWindow flag (which enables AI chat).
    /// </summary>
    public sealed class LighthouseMcpPipeServer : IDisposable
    {
        /// <summary>
        /// When false, the server only hosts the unique per-instance pipe and
        /// skips the shared-pipe ("LighthouseStudioMcp") listener. The global
        /// MCP router passes false so only one instance (the foreground one,
        /// driven by the AI chat window) registers the shared pipe, preventing
        /// any other instance from intercepting routed tool calls.
        /// </summary>
        private readonly bool _hostSharedPipe;
        /// <summary>
        /// Read and written only under _projectLock, because pipe listener threads read it while
        /// the UI side may call SetCurrentProject at any time.
        /// </summary>
        private BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject _project;
        /// <summary>
        /// Created by Start and shared by every listener thread; ListenLoop and Wait read it, so
        /// Start must assign it before any listener thread starts.
        /// </summary>
        private CancellationTokenSource _cts;
        private bool _disposed;
        private readonly object _projectLock = new object();

        /// <summary>
        /// Non-empty exactly while the server is running. It is only touched by Start and Stop,
        /// never by the listener threads themselves.
        /// </summary>
        private readonly System.Collections.Generic.List<Thread> _threads =
            new System.Collections.Generic.List<Thread>();

        // Tracked so Stop() can dispose pipes created by threads that are
        // stuck in a blocking WaitForConnection() call and unable to exit on
        // their own. Every entry in _activePipes is owned exclusively by the
        // listening thread that created it; Stop() only touches a pipe after
        // its thread has been joined (or timed out) and removed it.
        private readonly System.Collections.Generic.List<NamedPipeServerStream> _activePipes =
            new System.Collections.Generic.List<NamedPipeServerStream>();

        /// <summary>
        /// Guards _activePipes, which listener threads change while Stop may read and dispose the
        /// pipes.
        /// </summary>
        private readonly object _activePipesLock = new object();

        /// <summary>
        /// The uniquely-named pipe this instance listens on, so the global MCP
        /// router can check for liveness and send tool calls here directly.
        /// </summary>
        public static string InstancePipeName => PipeConstants.GetInstancePipeName(Process.GetCurrentProcess().Id);

        public LighthouseMcpPipeServer(bool hostSharedPipe = true)
        {
            _hostSharedPipe = hostSharedPipe;
        }

        /// <summary>
        /// Updates the project this server serves tool calls against. If the server
        /// was started before a project was open (e.g. via app-level AI settings or
        /// a failed startup open), call this once the project becomes available so
        /// tool calls are routed to the correct instance without requiring a restart.
        /// </summary>
        public void SetCurrentProject(ILighthouseProject project)
        {
            lock (_projectLock)
            {
                _project = project;
            }
        }

        public static bool IsEnabled => FeatureFlags.IsEnabled("AIPromptWindow");

        /// <summary>
        /// Indicates whether the server's listener threads are running. Reads
        /// <c>_threads.Count</c> directly (no cross-thread field flag) to
        /// match the simple <c>Count &gt; 0</c> checks used elsewhere in this
        /// class; <c>Start()</c>/<c>Stop()</c> already treat <c>_threads</c>
        /// as the authoritative "running" signal.
        /// </summary>
        public bool IsRunning => _threads.Count > 0;

        /// <summary>
        /// Starts the pipe server.
        /// </summary>
        public void Start()
        {
            // Start does nothing when the feature flag is off, and calling it twice leaves the
            // first set of listeners in place.
            if (!IsEnabled || _threads.Count > 0)
            {
                return;
            }

            // A new source is made on each start. Stop cancels the old one but never disposes it,
            // so it stays valid for any thread that outlives the two-second join.
            _cts = new CancellationTokenSource();

            // Always host this instance's own unique pipe so the global MCP
            // router can reach exactly this instance.
            StartListener(InstancePipeName);

            // Optionally also host the shared well-known pipe for natural
            // language ("hi" / "how do I...") requests. Only the foreground
            // instance (driven by the AI chat window) hosts this, so only one
            // instance's AI/prompt MCP context is live at a time.
            if (_hostSharedPipe)
            {
                StartListener("LighthouseStudioMcp");
            }
        }

        /// <summary>
        /// Stops the pipe server.
        /// </summary>
        public void Stop()
        {
            _cts?.Cancel();

            // Wake up any thread currently parked inside a blocking
            // NamedPipeServerStream.WaitForConnection(). Cancelling the token
            // alone cannot interrupt that wait, and disposing the pipe/joining
            // below would otherwise block forever or hit an ObjectDisposed
            // race. Connecting to each pipe from a throwaway client completes
            // the pending connect, letting the listener loop observe the
            // cancellation and exit cleanly.
            NudgeListener(InstancePipeName);
            // Only nudge the shared pipe when this instance hosts it. Otherwise the throwaway
            // client could connect to another instance's shared listener.
            if (_hostSharedPipe)
            {
                NudgeListener("LighthouseStudioMcp");
            }

            foreach (var thread in _threads)
            {
                // The join is bounded so a stuck connection cannot hang shutdown. Threads are
                // background threads, so any thread still alive when the process exits will not
                // keep it running.
                thread.Join(TimeSpan.FromSeconds(2));
            }

            _threads.Clear();

            lock (_activePipesLock)
            {
                // Any pipe still listed here belongs to a thread that did not exit within the join
                // timeout. Disposing it forces that thread's blocking call to fail.
                foreach (var pipe in _activePipes)
                {
                    try
                    {
                        pipe.Dispose();
                    }
                    catch
                    {
                        // ignore - best effort cleanup
                    }
                }

                _activePipes.Clear();
            }
        }

        /// <summary>
        /// Helper for Stop(): connects to a local pipe briefly so a listener
        /// thread blocked in NamedPipeServerStream.WaitForConnection() gets
        /// woken up and can observe cancellation. Silently ignores any
        /// failure — the pipe may not exist yet or may already be closed.
        /// </summary>
        private static void NudgeListener(string pipeName)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.None))
                {
                    // The 100 ms timeout keeps Stop from stalling when no listener is waiting. A
                    // timeout or a missing pipe throws and is ignored below.
                    client.Connect(100);
                }
            }
            catch
            {
                // ignore - the listener may have already exited
            }
        }

        public void Dispose()
        {
            // Repeated Dispose calls do nothing. This flag is not thread-safe, so Dispose is
            // expected to be called from a single owner.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            Stop();

            // Disposing the source can make a lingering thread's Wait hit ObjectDisposedException,
            // which Wait treats as a signal to stop.
            _cts?.Dispose();
        }

        private void StartListener(string pipeName)
        {
            var thread = new Thread(() => ListenLoop(pipeName)) { IsBackground = true, Name = "LighthouseMcpPipeServer(" + pipeName + ")" };
            _threads.Add(thread);
            thread.Start();
        }

        private void ListenLoop(string pipeName)
        {
            while (!_cts.IsCancellationRequested)
            {
                NamedPipeServerStream pipe = null;

                try
                {
                    try
                    {
                        // maxNumberOfServerInstances is 1, so one connection is served at a time
                        // per name. A second process using the same name gets an IOException here.
                        // Passing 0 for the buffer sizes leaves buffer sizing to the system.
                        pipe = new NamedPipeServerStream(
                            pipeName,
                            PipeDirection.InOut,
                            1,
                            PipeTransmissionMode.Byte,
                            PipeOptions.None,
                            0,
                            0,
                            CreatePipeSecurity());
                    }
                    catch (IOException)
                    {
                        // The pipe name is already in use - almost always because
                        // another LighthouseStudio.exe is already running and
                        // owns this pipe. Back off and retry instead of
                        // spinning hot.
                        if (!Wait(TimeSpan.FromSeconds(2)))
                        {
                            // Wait returns false once cancellation is signalled, so the retry loop
                            // ends on Stop.
                            break;
                        }

                        continue;
                    }

                    lock (_activePipesLock)
                    {
                        // The pipe is registered before the blocking wait so that Stop can dispose
                        // it if the thread never wakes.
                        _activePipes.Add(pipe);
                    }

                    // This call has no cancellation token. Only the nudge from Stop or disposal of
                    // the pipe can end the wait.
                    pipe.WaitForConnection();

                    // One request and one response per connection; the pipe is then disposed and a
                    // new one is created for the next client.
                    HandleConnection(pipe);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception)
                {
                    // Any other failure, such as a client dropping mid-message or the pipe being
                    // disposed by Stop, backs off for 250 ms rather than spinning, and exits if
                    // cancelled.
                    if (!Wait(TimeSpan.FromMilliseconds(250)))
                    {
                        break;
                    }
                }
                finally
                {
                    // Remove before disposing, so Stop never disposes a pipe this thread is
                    // already finishing with.
                    if (pipe != null)
                    {
                        lock (_activePipesLock)
                        {
                            _activePipes.Remove(pipe);
                        }

                        try
                        {
                            pipe.Dispose();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private static PipeSecurity CreatePipeSecurity()
        {
            var security = new PipeSecurity();

            using (var identity = WindowsIdentity.GetCurrent())
            {
                // The current user gets full control. Because a PipeSecurity is given explicitly,
                // only the rules added here apply.
                security.AddAccessRule(new PipeAccessRule(identity.User, PipeAccessRights.FullControl, AccessControlType.Allow));
            }

            // The Deny entry on the network SID refuses remote callers, limiting the pipe to local
            // processes.
            security.AddAccessRule(new PipeAccessRule(
                new SecurityIdentifier(WellKnownSidType.NetworkSid, null),
                PipeAccessRights.FullControl,
                AccessControlType.Deny));

            return security;
        }

        private bool Wait(TimeSpan delay)
        {
            try
            {
                // WaitOne returns true when the token is signalled. The result is inverted, so
                // true means "keep going" and false means "stop".
                return !_cts.Token.WaitHandle.WaitOne(delay);
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        private void HandleConnection(NamedPipeServerStream pipe)
        {
            try
            {
                var request = PipeTransport.ReadMessage<PipeRequest>(pipe);
                var response = ProcessRequest(request);
                // A failed read or dispatch is still answered with a failure response carrying the
                // exception message. The ignored inner catch covers a client that has already gone
                // away.
                PipeTransport.WriteMessage(pipe, response);
            }
            catch (Exception ex)
            {
                try
                {
                    PipeTransport.WriteMessage(pipe, new PipeResponse
                    {
                        Success = false,
                        Error = ex.Message
                    });
                }
                catch
                {
                    // ignore
                }
            }
        }

        private PipeResponse ProcessRequest(PipeRequest request)
        {
            // Message type names are matched exactly and are case-sensitive.
            switch (request.MessageType)
            {
                case "GetToolDefinitions":
                    return HandleGetToolDefinitions();
                case "GetInstructions":
                    return HandleGetInstructions();
                case "GetInstanceInfo":
                    return HandleGetInstanceInfo();
                case "ExecuteTool":
                    return HandleExecuteTool(request.Payload);
                default:
                    return new PipeResponse { Success = false, Error = "Unknown message type: " + request.MessageType };
            }
        }

        private PipeResponse HandleGetToolDefinitions()
        {
            var definitions = LighthouseAITools.GetToolDefinitions()
                .Select(d => new ToolDefinitionModel
                {
                    Name = d.Name,
                    Description = d.Description,
                    ParametersJson = d.ParametersJson
                }).ToList();

            return new PipeResponse
            {
                Success = true,
                Payload = PipeTransport.Serialize(definitions)
            };
        }

        private PipeResponse HandleGetInstructions()
        {
            try
            {
                // Reads from both the application folder and the user data folder. The false
                // argument is passed to GetUserApplicationDataFolder as it stands.
                var instructions = AiPromptInstructions.ReadCombined(
                    LighthouseApplicationSingleton.Instance.GetApplicationFolder(),
                    LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(false));

                return new PipeResponse
                {
                    Success = true,
                    Payload = instructions
                };
            }
            catch (Exception ex)
            {
                return new PipeResponse
                {
                    Success = false,
                    Error = ex.Message
                };
            }
        }

        /// <summary>
        /// Reports this instance's identity so a client or another MCP-capable
        /// application can see which LighthouseStudio.exe (and which currently
        /// open project) is being targeted when multiple instances are running.
        /// </summary>
        private PipeResponse HandleGetInstanceInfo()
        {
            ILighthouseProject project;

            // The project is copied under the lock, so a concurrent SetCurrentProject cannot
            // change it mid-request. The path is null when no project is open.
            lock (_projectLock)
            {
                project = _project;
            }

            var info = new InstanceInfoModel
            {
                ProcessId = Process.GetCurrentProcess().Id,
                ProjectFilePath = project?.OriginalProjectFilePath
            };

            return new PipeResponse
            {
                Success = true,
                Payload = PipeTransport.Serialize(info)
            };
        }

        private PipeResponse HandleExecuteTool(string payload)
        {
            ILighthouseProject project;

            lock (_projectLock)
            {
                project = _project;
            }

            if (project == null)
            {
                return new PipeResponse
                {
                    Success = false,
                    Error = "No project is currently open."
                };
            }

            try
            {
                var model = PipeTransport.Deserialize<ToolCallModel>(payload);
                // A new tool set is built for each call against the captured project, so a project
                // swapped in afterwards does not affect a call already running.
                var tools = new LighthouseAITools(project, null, null);
                // "pipe" is passed to AIToolCall as the first argument for every call made through
                // the pipe.
                var toolCall = new AIToolCall("pipe", model.Name, model.ArgumentsJson);

                var result = tools.ExecuteTool(toolCall);

                return new PipeResponse
                {
                    Success = true,
                    Payload = result,
                    // Included on every executed tool response so a global
                    // MCP router composing a response to return to an external
                    // MCP client can show which open project was affected.
                    ProjectFilePath = project.OriginalProjectFilePath
                };
            }
            catch (Exception ex)
            {
                // Tool failures come back as Success = false with the exception message, and the
                // listener loop keeps serving.
                return new PipeResponse
                {
                    Success = false,
                    Error = ex.Message
                };
            }
        }
    }
}
