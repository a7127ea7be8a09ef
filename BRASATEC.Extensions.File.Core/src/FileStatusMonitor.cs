using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Timers;

namespace BRASATEC.Extensions.File.Core
{
	/// <summary>
	/// file status query function
	/// </summary>
	[SuppressMessage("ReSharper", "UnusedMember.Global")]
	[ExcludeFromCodeCoverage]
	public class FileStatusMonitor
	{
		private readonly Dictionary<string, bool> _openFiles;
		private readonly Dictionary<string, Action<string, bool>?> _handlers;
		private readonly Timer _timer;
		private readonly object _sync = new object();
		/// <summary>
		/// This guard keeps a tick from starting while the previous one is still running, because
		/// Timer.Elapsed can fire on several thread-pool threads.
		/// </summary>
		private bool _processing;

        /// <summary>
        /// creates a new file status monitor function
        /// </summary>
        /// <param name="interval">
        /// the interval between checking for open/closed status.  default
        /// value is 3 seconds (3000ms) and it is suggested to not reduce it
        /// </param>
		public FileStatusMonitor(int interval = 3000)
		{
			_openFiles = new Dictionary<string, bool>();
			_handlers = new Dictionary<string, Action<string, bool>?>();
			_timer = new Timer
			{
				Enabled = false,
				Interval = interval
			};
			_timer.Elapsed += Timer_Elapsed;
		}

		/// <summary>
		/// watch the specified file and execute the matching handler on change
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="handler"></param>
		public void WatchFile(string fileName, Action<string, bool>? handler)
		{
			lock (_sync)
			{
				if (!string.IsNullOrEmpty(fileName) && System.IO.File.Exists(fileName))
				{
					_handlers[fileName] = handler;
				}
				// The timer runs only while at least one file is registered. A missing file is not
				// added, but the timer state is still recalculated.
				_timer.Enabled = _handlers.Keys.Count > 0;
			}
		}

		/// <summary>
		/// clear all watchers
		/// </summary>
		public void UnwatchAll()
		{
			lock (_sync)
			{
				_openFiles.Clear();
				_handlers.Clear();
				_timer.Enabled = false;
			}
		}

		/// <summary>
		/// implementation of the watch function
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// file open quick check
			bool IsOpen(string fileName)
			{
				try
				{
					// Open does not recreate a watched file that has been deleted; it throws instead.
					using var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
					fileStream.ReadByte();
					return false;
				}
				catch (IOException) 
				{ 
					return true; 
				}
			}

			// check open status on all registered files
			if (_processing)
			{
				return;
			}

			_processing = true;
			try
			{
				KeyValuePair<string, Action<string, bool>?>[] entries;
				lock (_sync)
				{
					entries = new List<KeyValuePair<string, Action<string, bool>?>>(_handlers).ToArray();
				}
				foreach (var entry in entries)
				{
					var fileName = entry.Key;
					var open = IsOpen(fileName);
					// The first check of a file always calls its handler, because no earlier state is
					// stored. After that, the handler runs only when the open state flips.
					bool changed;
					lock (_sync)
					{
						changed = !_openFiles.ContainsKey(fileName) || _openFiles[fileName] != open;
						if (changed)
						{
							_openFiles[fileName] = open;
						}
					}
					if (changed)
					{
						entry.Value?.Invoke(fileName, open);
					}
				}
			}
			finally
			{
				// Always reset, so a throwing handler does not stop later ticks.
				_processing = false;
			}
		}
	}
}
