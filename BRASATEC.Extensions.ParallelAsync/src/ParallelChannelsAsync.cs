using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace BRASATEC.Extensions.ParallelAsync
{
    /// <summary>
    /// Runs an async body for every item with at most maxDegreeOfParallelism bodies at a time. The
    /// items are queued on a channel that the workers read from. After cancellation no further
    /// item is started and the call returns normally once the running bodies end, so callers
    /// check the token themselves. An exception from a body stops the other workers from taking
    /// new items. A single failure is rethrown as it is, so callers can catch its own type;
    /// failures of several bodies are thrown together as one AggregateException.
    /// </summary>
    public static class ParallelChannelsAsync
    {
        public static Task ForAsync(int fromInclusive, int toExclusive, int maxDegreeOfParallelism, CancellationToken cancellationToken, Func<int, CancellationToken, Task> body)
        {
            return ForEachAsync(Enumerable.Range(fromInclusive, Math.Max(0, toExclusive - fromInclusive)), maxDegreeOfParallelism, cancellationToken, body);
        }

        public static async Task ForEachAsync<T>(this IEnumerable<T> source, int maxDegreeOfParallelism, CancellationToken cancellationToken, Func<T, CancellationToken, Task> body)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (body == null) throw new ArgumentNullException(nameof(body));

            var items = source.ToList();
            // Zero or less means one worker per processor, never more workers than items.
            var workerCount = maxDegreeOfParallelism > 0 ? maxDegreeOfParallelism : Environment.ProcessorCount;
            workerCount = Math.Max(1, Math.Min(workerCount, items.Count));

            var channel = Channel.CreateUnbounded<T>(new UnboundedChannelOptions { SingleWriter = true });
            foreach (var item in items)
            {
                channel.Writer.TryWrite(item);
            }
            channel.Writer.Complete();

            using (var failed = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                async Task Worker()
                {
                    // Task.Run keeps a body that blocks before its first await from holding up the
                    // other workers.
                    await Task.Run(async () =>
                    {
                        while (!failed.IsCancellationRequested && channel.Reader.TryRead(out var item))
                        {
                            try
                            {
                                await body(item, cancellationToken).ConfigureAwait(false);
                            }
                            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                            {
                                return;
                            }
                            catch
                            {
                                failed.Cancel();
                                throw;
                            }
                        }
                    }).ConfigureAwait(false);
                }

                var workers = Task.WhenAll(Enumerable.Range(0, workerCount).Select(_ => Worker()).ToArray());
                try
                {
                    await workers.ConfigureAwait(false);
                }
                catch when (workers.Exception?.InnerExceptions.Count > 1)
                {
                    throw workers.Exception;
                }
            }
        }
    }
}
