/*
 * Tests the timed Read and ReadLine extensions on StreamReader using LateStream, whose only real
 * read blocks until the test sets Arrive. Each test lets the first timed call expire, then
 * releases the data and waits on Taken so the pending read has finished before the next call. The
 * asserts show that the late data goes to the next call rather than being lost or written into the
 * first call's buffer.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using BRASATEC.ZaldeVia.Extensions;
using Xunit;

namespace Studio.Tests
{
    public class StreamReaderExtensionsTests
    {
        // A stream whose text arrives only when the test lets it through, as a pipe's would.
        private sealed class LateStream : Stream
        {
            private byte[] _data;
            public readonly ManualResetEventSlim Arrive = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Taken = new ManualResetEventSlim();

            public LateStream(string text) => _data = Encoding.UTF8.GetBytes(text);

            public override int Read(byte[] buffer, int offset, int count)
            {
                Arrive.Wait();
                // The first read hands over at most count bytes. Emptying _data afterwards makes
                // every later read return 0, which a reader takes as end of stream.
                var read = Math.Min(count, _data.Length);
                Array.Copy(_data, 0, buffer, offset, read);
                _data = new byte[0];
                Taken.Set();
                return read;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }

        [Fact]
        public void ALineThatArrivesAfterTheTimeoutIsReadByTheNextCall()
        {
            var stream = new LateStream("late\nnext\n");
            var reader = new StreamReader(stream);

            // The 50 ms pass with Arrive unset, so the call reports false while the stream's Read
            // is still blocked waiting.
            Assert.False(reader.ReadLine(50, out _));
            stream.Arrive.Set();
            // Waiting on Taken ensures the late bytes have been read from the stream before the
            // next timed call starts.
            Assert.True(stream.Taken.Wait(5000));

            Assert.True(reader.ReadLine(5000, out var line));
            Assert.Equal("late", line);
            Assert.True(reader.ReadLine(5000, out line));
            Assert.Equal("next", line);
        }

        [Fact]
        public void CharactersThatArriveAfterTheTimeoutGoToTheNextCallsBufferOnly()
        {
            var stream = new LateStream("late");
            var reader = new StreamReader(stream);
            var first = new char[8];

            Assert.False(reader.Read(50, first, 0, 8, out _));
            stream.Arrive.Set();
            Assert.True(stream.Taken.Wait(5000));

            var second = new char[8];
            Assert.True(reader.Read(5000, second, 0, 8, out var count));
            Assert.Equal("late", new string(second, 0, count.Value));
            // The first buffer must still hold only zero chars, because the timed-out call may not
            // copy the late text into it.
            Assert.Equal(new char[8], first);
        }
    }
}
