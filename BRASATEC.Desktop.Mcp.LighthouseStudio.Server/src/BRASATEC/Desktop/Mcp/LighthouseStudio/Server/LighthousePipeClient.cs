using System.Text;
using BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe;

namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Server;

public class LighthousePipeClient
{
    private const int DefaultConnectTimeoutMilliseconds = 5000;
    /// <summary>
    /// This is shorter than the default so that a missing application delays server startup by
    /// about one second, not five.
    /// </summary>
    private const int StartupConnectTimeoutMilliseconds = 1000;
    // Generous enough for an instance whose plugin was just loaded but whose pipe listener has
    // not yet finished starting, and lets ListInstances and SelectInstance agree on which
    // instances exist.
    private const int DiscoveryConnectTimeoutMilliseconds = 1500;

    private const string DefaultPipeName = "LighthouseStudioMcp";

    /// <summary>
    /// All public entry points hold this lock for the whole exchange, so discovery, selection and a
    /// tool call never interleave. It also means requests go to the pipes one at a time.
    /// </summary>
    private readonly SemaphoreSlim _lock = new(1, 1);

    // The instance the caller explicitly selected, if any. Null means "no explicit selection":
    // connect to a single discovered instance, or report an error if there are several.
    private int? _selectedProcessId = null;

    // The project the most recent tool call actually ran against. A tool call can open and close
    // questions, so the client uses this to tell the user which survey a change landed in.
    private string? _lastProjectFilePath = null;

    private async Task<PipeResponse> SendRequestAsync(string pipeName, PipeRequest request, CancellationToken cancellationToken,
        int connectTimeoutMilliseconds = DefaultConnectTimeoutMilliseconds)
    {
        using var pipe = new System.IO.Pipes.NamedPipeClientStream(
            ".",
            pipeName,
            System.IO.Pipes.PipeDirection.InOut,
            System.IO.Pipes.PipeOptions.Asynchronous);

        // The write and read that follow are synchronous and have no timeout of their own, so
        // they run off the caller's path and the caller's token can abandon them. The pipe is
        // opened for overlapped I/O so that disposing it ends a read still pending.
        await pipe.ConnectAsync(connectTimeoutMilliseconds, cancellationToken);

        return await Task.Run(() =>
        {
            PipeTransport.WriteMessage(pipe, request);
            return PipeTransport.ReadMessage<PipeResponse>(pipe);
        }, cancellationToken).WaitAsync(cancellationToken);
    }

    // Find every running Lighthouse Studio instance advertising its own pipe, queried one after
    // another with a short timeout each.
    private async Task<List<InstanceInfoModel>> DiscoverInstancesAsync(CancellationToken cancellationToken)
    {
        var instances = new List<InstanceInfoModel>();

        IEnumerable<string> pipeNames;
        try
        {
            // The pattern matches the pipe names that instances advertise, so the bare default
            // pipe is not listed here. If the pipe namespace cannot be enumerated, the result is
            // an empty list rather than an exception.
            pipeNames = Directory.EnumerateFiles("\\\\.\\pipe\\", DefaultPipeName + ".*")
                .Select(Path.GetFileName)
                .Where(name => name != null)
                .Cast<string>()
                .ToList();
        }
        catch
        {
            return instances;
        }

        foreach (var pipeName in pipeNames)
        {
            try
            {
                using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                timeout.CancelAfter(DiscoveryConnectTimeoutMilliseconds);
                var response = await SendRequestAsync(
                    pipeName,
                    new PipeRequest { MessageType = "GetInstanceInfo" },
                    timeout.Token,
                    DiscoveryConnectTimeoutMilliseconds);

                if (response.Success && !string.IsNullOrEmpty(response.Payload))
                {
                    var info = PipeTransport.Deserialize<InstanceInfoModel>(response.Payload);
                    if (info != null)
                    {
                        instances.Add(info);
                    }
                }
            }
            catch
            {
                // An unresponsive or stale pipe must not fail the whole listing.
            }
        }

        // Sorting by process id keeps the listing stable between calls, and it also fixes which
        // instance ResolveAnyInstanceAsync picks first.
        return instances.OrderBy(i => i.ProcessId).ToList();
    }

    // Decides which pipe to use for a request that needs a specific instance.
    //
    // Returns a pipe name, or an error message.
    private async Task<(string? PipeName, List<InstanceInfoModel> Instances, string? Error)> ResolveInstanceAsync(
        CancellationToken cancellationToken)
    {
        var instances = await DiscoverInstancesAsync(cancellationToken);

        if (_selectedProcessId is int selected)
        {
            if (instances.FirstOrDefault(i => i.ProcessId == selected) != null)
            {
                return (PipeConstants.GetInstancePipeName(selected), instances, null);
            }

            // The selected instance has gone away. Forgetting it keeps a single instance from
            // being stuck on "selected instance is no longer running".
            _selectedProcessId = null;
            return (null, instances, $"The selected Lighthouse Studio instance (PID {selected}) is no longer running. {DescribeInstances(instances)}");
        }

        switch (instances.Count)
        {
            case 0:
                // Nothing is running. Let the connection attempt produce the usual message.
                return (DefaultPipeName, instances, null);
            case 1:
                return (PipeConstants.GetInstancePipeName(instances[0].ProcessId), instances, null);
            default:
                return (null, instances,
                    "Multiple Lighthouse Studio instances are running and none is selected. " +
                    "Call select_instance with the processId of the one to work with. " +
                    DescribeInstances(instances));
        }
    }

    private static string DescribeInstances(List<InstanceInfoModel> instances)
    {
        if (instances.Count == 0)
        {
            return "No Lighthouse Studio instances are currently running.";
        }

        var sb = new StringBuilder("Running instances:");
        foreach (var instance in instances)
        {
            sb.Append($"\n- PID {instance.ProcessId}: {instance.ProjectFilePath ?? "(no project open)"}");
        }
        return sb.ToString();
    }

    public async Task<string> ListInstancesAsync(CancellationToken cancellationToken = default)
    {
        await _lock.WaitAsync(cancellationToken);
        try
        {
            var instances = await DiscoverInstancesAsync(cancellationToken);
            // The selection is reported as stored, even if that instance has since exited.
            // Resolution clears it only on the next tool call.
            var selected = _selectedProcessId is int pid ? $"\nSelected: PID {pid}." : "";
            return DescribeInstances(instances) + selected;
        }
        finally
        {
            _lock.Release();
        }
    }

    public async Task<string> SelectInstanceAsync(int processId, CancellationToken cancellationToken = default)
    {
        await _lock.WaitAsync(cancellationToken);
        try
        {
            var instances = await DiscoverInstancesAsync(cancellationToken);
            var instance = instances.FirstOrDefault(i => i.ProcessId == processId);
            if (instance == null)
            {
                return $"ERROR: No Lighthouse Studio instance with PID {processId} was found. {DescribeInstances(instances)}";
            }

            _selectedProcessId = processId;
            // The project reminder starts over for a new instance, so the first result from it is
            // not flagged as a project change.
            _lastProjectFilePath = null;
            return $"Selected the Lighthouse Studio instance with PID {processId}, project: {instance.ProjectFilePath ?? "(no project open)"}.";
        }
        finally
        {
            _lock.Release();
        }
    }

    public async Task<string> ExecuteToolAsync(string toolName, string argumentsJson, CancellationToken cancellationToken = default)
    {
        await _lock.WaitAsync(cancellationToken);
        try
        {
            var (pipeName, instances, resolveError) = await ResolveInstanceAsync(cancellationToken);
            if (pipeName == null)
            {
                return "ERROR: " + resolveError;
            }

            var toolCall = new ToolCallModel
            {
                Name = toolName,
                ArgumentsJson = argumentsJson
            };

            PipeResponse response;
            try
            {
                response = await SendRequestAsync(pipeName, new PipeRequest
                {
                    MessageType = "ExecuteTool",
                    Payload = PipeTransport.Serialize(toolCall)
                }, cancellationToken);
            }
            catch (TimeoutException)
            {
                return "ERROR: Lighthouse Studio is not running, or its AI assistant feature is not enabled.";
            }

            if (!response.Success)
            {
                return "ERROR: " + response.Error;
            }

            var result = response.Payload ?? "";

            // With more than one instance running, a successful result says which project it
            // actually ran against. With a single instance this is added only when the project
            // has changed since the last call.
            if (response.ProjectFilePath is string projectFilePath)
            {
                // The first call after startup or after a selection never counts as a change,
                // because the last path is still null then.
                var projectChanged = _lastProjectFilePath != null && _lastProjectFilePath != projectFilePath;
                if (instances.Count > 1 || projectChanged)
                {
                    result += "\n[This ran against project: " + projectFilePath + "]";
                }

                // The path is remembered even when no note was added, so that a later switch of
                // project can be detected.
                _lastProjectFilePath = projectFilePath;
            }

            return result;
        }
        finally
        {
            _lock.Release();
        }
    }

    // Like ResolveInstanceAsync, but takes whatever instance is available rather than requiring a
    // specific selection. Only ever used for read-only requests --- instructions and tool
    // definitions --- so there is no ambiguity about which instance a change would land in.
    private async Task<string> ResolveAnyInstanceAsync(CancellationToken cancellationToken)
    {
        var instances = await DiscoverInstancesAsync(cancellationToken);

        if (_selectedProcessId is int selected &&
            instances.FirstOrDefault(i => i.ProcessId == selected) != null)
        {
            return PipeConstants.GetInstancePipeName(selected);
        }

        return instances.Count > 0
            ? PipeConstants.GetInstancePipeName(instances[0].ProcessId)
            : DefaultPipeName;
    }

    public async Task<string?> GetInstructionsAsync(CancellationToken cancellationToken = default)
    {
        await _lock.WaitAsync(cancellationToken);
        try
        {
            var pipeName = await ResolveAnyInstanceAsync(cancellationToken);

            var response = await SendRequestAsync(
                pipeName,
                new PipeRequest { MessageType = "GetInstructions" },
                cancellationToken,
                StartupConnectTimeoutMilliseconds);

            // A blank payload is treated the same as a failure, so the caller uses its built-in
            // text instead of advertising empty instructions.
            return response.Success && !string.IsNullOrWhiteSpace(response.Payload) ? response.Payload : null;
        }
        catch
        {
            // Lighthouse Studio may not be running, or the request may fail; in either case the
            // caller falls back to its built-in instructions.
            return null;
        }
        finally
        {
            _lock.Release();
        }
    }

    public async Task<IList<ToolDefinitionModel>> GetToolDefinitionsAsync(CancellationToken cancellationToken = default)
    {
        await _lock.WaitAsync(cancellationToken);
        try
        {
            var pipeName = await ResolveAnyInstanceAsync(cancellationToken);

            var response = await SendRequestAsync(pipeName, new PipeRequest
            {
                MessageType = "GetToolDefinitions"
            }, cancellationToken);

            // An unsuccessful or empty reply yields an empty list instead of an error. Only
            // connect and transport failures throw from here.
            if (!response.Success || string.IsNullOrEmpty(response.Payload))
            {
                return new List<ToolDefinitionModel>();
            }

            return PipeTransport.Deserialize<List<ToolDefinitionModel>>(response.Payload)
                   ?? new List<ToolDefinitionModel>();
        }
        finally
        {
            _lock.Release();
        }
    }
}
