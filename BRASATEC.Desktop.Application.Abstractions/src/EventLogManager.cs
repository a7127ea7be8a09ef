using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Text;

namespace BRASATEC.Desktop.Application.Abstractions;

/// <summary>
/// All sources created here share one custom log, and IsConfigured reports false for a source
/// registered under any other log.
/// </summary>
[ExcludeFromCodeCoverage]
public class EventLogManager
{
    public const string LogName = "Lumenfield Labs";
    public EventLogManager(string sourceName)
    {
        SourceName = sourceName ?? throw new ArgumentNullException(nameof(sourceName));
    }

    public string SourceName { get; }

    /// <summary>
    /// Create the event source and log (requires admin privileges - run as administrator)
    /// </summary>
    public void CreateEventLog()
    {
        try
        {
            // A source name maps to a single log machine-wide, so an existing source keeps
            // whatever log it was first registered to.
            if (!EventLog.SourceExists(SourceName))
            {
                EventLog.CreateEventSource(SourceName, LogName);
                Trace.WriteLine($"Event log created successfully!");
                Trace.WriteLine($"Log: {LogName}");
                Trace.WriteLine($"Source: {SourceName}");
                Trace.WriteLine($"Location: Applications and Services Logs > {LogName}");
            }
            else
            {
                string existingLog = EventLog.LogNameFromSourceName(SourceName, ".");
                Trace.WriteLine($"Event source '{SourceName}' already exists in log '{existingLog}'");
            }
        }
        catch (SecurityException)
        {
            Trace.WriteLine("ERROR: Administrator privileges required to create event log.");
            Trace.WriteLine("Please run this application as Administrator.");
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"Error creating event log: {ex.Message}");
        }
    }

    /// <summary>
    /// Write an informational message to event log
    /// </summary>
    public void WriteInformation(string message, int eventId)
    {
        WriteEvent(message, EventLogEntryType.Information, eventId);
    }

    /// <summary>
    /// Write a warning message to event log
    /// </summary>
    public void WriteWarning(string message, int eventId)
    {
        WriteEvent(message, EventLogEntryType.Warning, eventId);
    }

    /// <summary>
    /// Write an error message to event log
    /// </summary>
    public void WriteError(string message, int eventId)
    {
        WriteEvent(message, EventLogEntryType.Error, eventId);
    }

    /// <summary>
    /// Write event with custom entry type
    /// </summary>
    public void WriteEvent(string message, EventLogEntryType entryType, int eventId, short category = 0)
    {
        try
        {
            // Check if event source exists before trying to write
            if (!EventLog.SourceExists(SourceName))
            {
                Trace.WriteLine($"Event source '{SourceName}' does not exist.");
                Trace.WriteLine("Please run CreateEventLog() first as Administrator.");
                return;
            }

            // Create EventLog instance with the specific log name
            using (EventLog eventLog = new EventLog(LogName))
            {
                eventLog.Source = SourceName;

                // Split message into chunks if necessary
                IList<string> messageChunks = SplitMessageIntoChunks(message);

                // Only split messages get a "[i/n] " prefix, e.g. a 70000-byte message becomes
                // entries "[1/3] ", "[2/3] " and "[3/3] ".
                if (messageChunks.Count > 1)
                {
                    // message was split into chunks
                    Trace.WriteLine($"Message exceeds maximum size and will be split into {messageChunks.Count} parts.");
                    for (int i = 0; i < messageChunks.Count; i++)
                    {
                        // The prefix adds a few bytes beyond the 30000-byte chunk limit; the
                        // margin below the platform limit has to absorb it.
                        eventLog.WriteEntry($"[{i + 1}/{messageChunks.Count}] {messageChunks[i]}",
                            entryType, eventId, category);
                    }
                }
                else
                {
                    // Writes the caller's original text, not the newline-normalized copy the
                    // splitter checked.
                    eventLog.WriteEntry(message, entryType, eventId, category);
                }
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"Error writing to event log: {ex.Message}");
        }
    }

    /// <summary>
    /// Chunks break after newlines where possible; a single line over the limit is cut at UTF-8
    /// character boundaries without splitting surrogate pairs.
    /// </summary>
    internal static IList<string> SplitMessageIntoChunks(string message)
    {
        // Split the message into chunks by newlines to avoid breaking lines in the middle.
        List<string> chunks = new List<string>();
        StringBuilder currentChunk = new StringBuilder();
        int currentByteCount = 0;
        int maxMessageSize = 30000; // Windows Event Log entry size limit
        if (string.IsNullOrEmpty(message))
        {
            // Null and empty both yield one empty chunk, so the caller always gets at least one
            // element.
            return [message ?? string.Empty];
        }
        // Normalize CR LF to LF.
        message = message.Replace("\r\n", "\n").Replace("\r", "\n");

        // The limit is counted in UTF-8 bytes, not chars: 15000 characters of 2-byte text already
        // reach 30000.
        if (Encoding.UTF8.GetByteCount(message) <= maxMessageSize)
        {
            return [message];
        }

        // Returns how many chars from startIndex fit in maximumByteCount UTF-8 bytes, treating a
        // valid surrogate pair as one unit; a lone surrogate is measured on its own.
        static int GetUtf8SafePrefixLength(string text, int startIndex, int maximumByteCount)
        {
            int index = startIndex;
            int byteCount = 0;

            while (index < text.Length)
            {
                int prefixLength = 1;
                if (char.IsHighSurrogate(text[index]) && index + 1 < text.Length && char.IsLowSurrogate(text[index + 1]))
                {
                    prefixLength = 2;
                }

                int prefixByteCount = Encoding.UTF8.GetByteCount(text.Substring(index, prefixLength));
                if (byteCount + prefixByteCount > maximumByteCount)
                {
                    break;
                }

                byteCount += prefixByteCount;
                index += prefixLength;
            }

            return index - startIndex;
        }

        void AppendSegment(string segment)
        {
            // Append the segment to the current chunk and start a new chunk if the limit is exceeded.
            int segmentByteCount = Encoding.UTF8.GetByteCount(segment);

            if (segmentByteCount <= maxMessageSize)
            {
                // A line that fits is kept whole: if adding it would pass the limit, the current
                // chunk is flushed first so the line starts a new chunk.
                if (currentByteCount > 0 && currentByteCount + segmentByteCount > maxMessageSize)
                {
                    FlushCurrentChunk();
                }

                currentChunk.Append(segment);
                currentByteCount += segmentByteCount;
                return;
            }

            // An oversized line is split on its own, so any pending text is emitted first to keep
            // the output in order.
            FlushCurrentChunk();

            int splitStartIndex = 0;
            while (splitStartIndex < segment.Length)
            {
                int prefixLength = GetUtf8SafePrefixLength(segment, splitStartIndex, maxMessageSize);
                // Zero can only happen if one character needs more bytes than the limit, which a
                // 30000-byte limit never allows.
                if (prefixLength <= 0)
                {
                    throw new InvalidOperationException("The maximum chunk size is too small to contain a UTF-8 character.");
                }

                string prefix = segment.Substring(splitStartIndex, prefixLength);
                int prefixByteCount = Encoding.UTF8.GetByteCount(prefix);
                splitStartIndex += prefixLength;

                // The final piece of an oversized line stays open so following lines can join it;
                // full-size pieces are emitted at once.
                if (splitStartIndex == segment.Length && prefixByteCount < maxMessageSize)
                {
                    currentChunk.Append(prefix);
                    currentByteCount = prefixByteCount;
                }
                else
                {
                    // Trimming removes the trailing newline and edge whitespace from each chunk,
                    // so joined chunks do not reproduce the exact original.
                    chunks.Add(prefix.Trim());
                }
            }
        }

        void FlushCurrentChunk()
        {
            // Finish up the current chunk and add it to the list of chunks.
            if (currentChunk.Length == 0)
            {
                return;
            }

            chunks.Add(currentChunk.ToString().Trim());
            currentChunk.Clear();
            currentByteCount = 0;
        }

        int segmentStartIndex = 0;
        // Each segment includes its '\n', so byte counts include the newline and the text stays
        // intact until a chunk is trimmed.
        int newlineIndex = message.IndexOf('\n');
        while (newlineIndex != -1)
        {
            // Append everything up to and including the newline.
            int segmentEndIndex = newlineIndex + 1;
            AppendSegment(message.Substring(segmentStartIndex, segmentEndIndex - segmentStartIndex));
            segmentStartIndex = segmentEndIndex;
            newlineIndex = message.IndexOf('\n', segmentStartIndex);
        }

        // Append any remaining text that doesn't end with a newline.
        if (segmentStartIndex < message.Length)
        {
            AppendSegment(message.Substring(segmentStartIndex));
        }

        // Finish up the last chunk
        FlushCurrentChunk();
        // done
        return chunks;
    }

    /// <summary>
    /// Delete the event log (requires admin privileges - useful for cleanup)
    /// </summary>
    public void DeleteEventLog()
    {
        try
        {
            // Try to delete just the source first
            if (EventLog.SourceExists(SourceName))
            {
                EventLog.DeleteEventSource(SourceName);
                Trace.WriteLine($"Event source '{SourceName}' deleted successfully.");
            }

            // Optionally delete the entire log if our custom log exists
            if (EventLog.Exists(LogName))
            {
                EventLog.Delete(LogName);
                Trace.WriteLine($"Event log '{LogName}' deleted successfully.");
            }
        }
        catch (SecurityException)
        {
            Trace.WriteLine("ERROR: Administrator privileges required to delete event log.");
        }
        catch (Exception ex)
        {
            Trace.WriteLine($"Error deleting event log: {ex.Message}");
        }
    }

    /// <summary>
    /// Check if the event log is properly configured
    /// </summary>
    public bool IsConfigured()
    {
        try
        {
            if (!EventLog.SourceExists(SourceName))
                return false;

            // "." is the local machine; a source registered under another log counts as not
            // configured.
            string logName = EventLog.LogNameFromSourceName(SourceName, ".");
            return logName == LogName;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Open Event Viewer to the application's log
    /// </summary>
    public void LaunchEventViewer()
    {
        try
        {
            // Try to launch with the specific log filter
            Process.Start(new ProcessStartInfo
            {
                FileName = "eventvwr.msc",
                Arguments = $"/c:\"{LogName}\"",
                UseShellExecute = true
            });
        }
        catch (Exception)
        {
            // If that fails, just open Event Viewer normally
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = "eventvwr.msc",
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Could not launch Event Viewer: {ex.Message}");
            }
        }
    }
}
