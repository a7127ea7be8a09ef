/*
 * Tests ParallelChannelsAsync.ForAsync and the ForEachAsync extension. Every index is visited,
 * with no more bodies running at once than the given degree. Cancelling the token stops new items
 * from being taken. When several bodies fail, the failures surface together as an
 * AggregateException; when one fails, that exception is rethrown as it is.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Extensions.ParallelAsync;
using Xunit;

namespace SharedParts.Tests
{
    public class ParallelAsyncTests
    {
        [Fact]
        public async Task ForAsyncRunsEveryIndexWithinTheDegreeOfParallelism()
        {
            var seen = new ConcurrentBag<int>();
            var running = 0;
            var maxRunning = 0;

            await ParallelChannelsAsync.ForAsync(0, 50, 3, CancellationToken.None, async (i, ct) =>
            {
                // running counts the bodies in flight, and each value after an increment is folded
                // into maxRunning. The peak can then be checked against the degree of 3.
                var now = Interlocked.Increment(ref running);
                InterlockedMax(ref maxRunning, now);
                await Task.Delay(2, ct);
                seen.Add(i);
                Interlocked.Decrement(ref running);
            });

            Assert.Equal(Enumerable.Range(0, 50), seen.OrderBy(i => i));
            Assert.InRange(maxRunning, 1, 3);
        }

        [Fact]
        public async Task ForEachAsyncStopsTakingItemsAfterCancellationAndReturns()
        {
            using var cts = new CancellationTokenSource();
            var started = 0;

            await Enumerable.Range(0, 100).ForEachAsync(1, cts.Token, (item, ct) =>
            {
                // With a degree of 1, items start one at a time. The fifth start cancels the
                // token, and no sixth item may begin.
                if (Interlocked.Increment(ref started) == 5) cts.Cancel();
                return Task.CompletedTask;
            });

            Assert.Equal(5, started);
        }

        [Fact]
        public async Task ForEachAsyncThrowsTheFailuresOfItsBodiesTogether()
        {
            var ex = await Assert.ThrowsAsync<AggregateException>(() =>
                new[] { 1, 2, 3 }.ForEachAsync(3, CancellationToken.None, async (item, ct) =>
                {
                    await Task.Delay(20, ct);
                    if (item != 2) throw new InvalidOperationException("Item " + item);
                }));

            Assert.Equal(new[] { "Item 1", "Item 3" }, ex.InnerExceptions.Select(e => e.Message).OrderBy(m => m));
        }

        [Fact]
        public async Task ForEachAsyncRethrowsALoneFailureAsItIs()
        {
            await Assert.ThrowsAsync<InvalidOperationException>(() =>
                new[] { 1, 2, 3 }.ForEachAsync(1, CancellationToken.None, (item, ct) =>
                    item == 2 ? throw new InvalidOperationException() : Task.CompletedTask));
        }

        /// <summary>
        /// Raises target to value unless it already holds at least that much. The compare-exchange
        /// stores only if target still equals the value just read; when another thread changed it
        /// in between, the loop reads again and retries.
        /// </summary>
        private static void InterlockedMax(ref int target, int value)
        {
            int current;
            while ((current = Volatile.Read(ref target)) < value && Interlocked.CompareExchange(ref target, value, current) != current)
            {
            }
        }
    }
}
