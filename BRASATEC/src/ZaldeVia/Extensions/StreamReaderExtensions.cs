using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Represents functions for a StreamReader which can target a timeout.
    /// </summary>
    public static class StreamReaderExtensions
    {
        // A read that outlives its timeout stays pending on its reader; the next call on that
        // reader waits for it and returns what it read, so nothing it consumes is lost.
        private static readonly ConditionalWeakTable<System.IO.StreamReader, IAsyncResult> PendingReads =
            new ConditionalWeakTable<System.IO.StreamReader, IAsyncResult>();

        /// <summary>
        /// Reads a line from a StreamReader with a timeout.
        /// </summary>
        /// <param name="reader">StreamReader object to read from.</param>
        /// <param name="millisecondsTimeout">Milliseconds to wait; a read still running then is kept for the next call.</param>
        /// <param name="strResult">string object to read characters into.</param>
        /// <returns>Whether or not the asynchronous event has successfully completed.</returns>
        public static bool ReadLine(this System.IO.StreamReader reader, int millisecondsTimeout, out string strResult)
        {
            // Runs the blocking read on a delegate thread and waits at most the timeout.
            return ReadString(reader, reader.ReadLine, millisecondsTimeout, out strResult);
        }

        /// <summary>
        /// Reads to the end of a StreamReader with a timeout.
        /// </summary>
        /// <param name="reader">StreamReader object to read from.</param>
        /// <param name="millisecondsTimeout">Milliseconds to wait; a read still running then is kept for the next call.</param>
        /// <param name="strResult">string object to read characters into.</param>
        /// <returns>Whether or not the asynchronous event has successfully completed.</returns>
        public static bool ReadToEnd(this System.IO.StreamReader reader, int millisecondsTimeout, out string strResult)
        {
            return ReadString(reader, reader.ReadToEnd, millisecondsTimeout, out strResult);
        }

        /// <summary>
        /// Reads a number of characters from a StreamReader with a timeout.
        /// </summary>
        /// <param name="reader">StreamReader object to read from.</param>
        /// <param name="millisecondsTimeout">Milliseconds to wait; a read still running then is kept for the next call.</param>
        /// <param name="buffer">Storage location for the read data.</param>
        /// <param name="index">The starting index position in buffer at which to begin writing.</param>
        /// <param name="count">The maximum number of characters to read</param>
        /// <param name="iResult">Integer to read characters into.</param>
        /// <returns>Whether or not the asynchronous event has successfully completed.</returns>
        public static bool Read(this System.IO.StreamReader reader, int millisecondsTimeout, char[] buffer, int index,
            int count, out int? iResult)
        {
            // The read fills a buffer of its own, copied into the caller's once it has finished, so
            // a read that outlives the timeout never writes into the caller's buffer.
            var completed = ReadString(reader, () =>
            {
                var chars = new char[count];
                return new string(chars, 0, reader.Read(chars, 0, count));
            }, millisecondsTimeout, out var read);
            iResult = completed ? Math.Min(read?.Length ?? 0, count) : (int?)null;
            read?.CopyTo(0, buffer, index, iResult ?? 0);
            return completed;
        }

        private static bool ReadString(System.IO.StreamReader reader, Func<string> d, int millisecondsTimeout, out string strResult)
        {
            // A read left pending by an earlier timeout is waited for in place of a new one.
            // Delegate BeginInvoke needs the .NET Framework remoting runtime and is not supported
            // on .NET Core.
            if (PendingReads.TryGetValue(reader, out var result))
                PendingReads.Remove(reader);
            else
                result = d.BeginInvoke(null, null);
            var completed = result.AsyncWaitHandle.WaitOne(millisecondsTimeout);
            // A null result means a timeout, but ReadLine also returns null at end of stream, so
            // check the return value.
            strResult = completed ? ((Func<string>)((AsyncResult)result).AsyncDelegate).EndInvoke(result) : null;
            if (!completed)
                PendingReads.Add(reader, result);
            return completed;
        }
    }
}
