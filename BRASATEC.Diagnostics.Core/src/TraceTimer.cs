/*
 * Times a named task and reports the elapsed time once, to the console or Trace listeners, on
 * Finish or disposal; the constructor starts timing, so a using block times its body.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Diagnostics.Core
{
    [ExcludeFromCodeCoverage]
    public class TraceTimer : IDisposable
    {
        private bool _outputToConsole;
        private string _task = "(no title)";
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public TraceTimer(string task = "", bool outputToConsole = false)
        {
            _outputToConsole = outputToConsole;
            Start(task);
        }

        public void Start(string task = "")
        {
            // An empty task keeps the previous name, initially "(no title)".
            if (!string.IsNullOrEmpty(task)) { _task = task; }
            // After Finish this resumes the stopwatch, so elapsed time accumulates instead of
            // resetting.
            _stopwatch.Start();
        }

        public TimeSpan Finish()
        {
            // This guard makes a second Finish or Dispose return zero without logging again.
            if (!_stopwatch.IsRunning) return new TimeSpan();
            _stopwatch.Stop();
            var ts = _stopwatch.Elapsed;
            string elapsedTime;
            // Example: 65.25 s gives 1:05.2500, 2.5 s gives 2.5000 s, 350 ms gives 350 ms, and
            // under 1 ms gives ticks.
            if (ts.Hours == 0 && ts.Minutes > 0)
            {
                elapsedTime = ts.ToString("m\\:ss\\.ffff");
            }
            else if (ts.Minutes == 0 && ts.Seconds>0)
            {
                elapsedTime = $"{ts.ToString("s\\.ffff")} s";
            }
            else if (ts.Seconds == 0 && ts.TotalMilliseconds >= 1.0)
            {
                elapsedTime = $"{ts.TotalMilliseconds} ms";
            }
            else
            {
                elapsedTime = $"{ts.Ticks} ticks";
            }
            var message = _task + ": " + elapsedTime;
            if (_outputToConsole)
            {
                Console.WriteLine(message);
            }
            else
            {
                Trace.WriteLine(message);
            }
            return ts;
        }

        public void Dispose()
        {
            Finish();
        }
    }
}
