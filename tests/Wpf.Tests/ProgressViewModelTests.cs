/*
 * Exercises ProgressViewModel, which gives work an IProgress reporter and a CancellationToken and
 * exposes Status, Value and IsIndeterminate for binding. CancelCommand is expected to trip that
 * token, and the work is expected to stop by polling it. Each test awaits DisposeAsync before it
 * asserts on the view model's properties.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Shared.Progress.Abstractions;
using Xunit;

namespace Wpf.Tests
{
    public class ProgressViewModelTests
    {
        [Fact]
        public async Task Cancel_StopsTheWorkThatReportsProgress()
        {
            var viewModel = new ProgressViewModel();
            // The token is read before the work starts; the loop polls it between reports, so
            // cancellation is seen at most one 5 ms delay later.
            var token = viewModel.CancellationToken;
            var steps = 0;
            var work = Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    steps++;
                    // Each report places step n in the range 0 to 1000. The asserted lower bound
                    // 0.001 matches a single step, 1 out of 1000.
                    viewModel.Progress.Report(new ProgressUpdate(steps, 0, 1000, "Working"));
                    await Task.Delay(5);
                }
            });
            await Task.Delay(50);

            viewModel.CancelCommand.Execute();

            // Racing the work against a 5 second delay makes a loop that never stops fail the
            // Assert.Same instead of hanging the test.
            Assert.Same(work, await Task.WhenAny(work, Task.Delay(5000)));
            await viewModel.DisposeAsync();
            Assert.Equal("Working", viewModel.Status);
            Assert.InRange(viewModel.Value, 0.001, 1);
        }

        [Fact]
        public async Task ReportWithoutMeasurableProgress_IsIndeterminateFromZero()
        {
            var viewModel = new ProgressViewModel();
            viewModel.Progress.Report(new ProgressUpdate(0.5, "Half"));
            await Task.Delay(300);

            // NaN carries no measurable progress: the view model is expected to go indeterminate
            // and reset Value to 0 rather than keep the earlier 0.5.
            viewModel.Progress.Report(new ProgressUpdate(double.NaN, "Counting"));
            await viewModel.DisposeAsync();

            Assert.True(viewModel.IsIndeterminate);
            Assert.Equal(0, viewModel.Value);
            Assert.Equal("Counting", viewModel.Status);
        }
    }
}
