/*
 * Frames messages on a stream as a 4-byte little-endian length followed by UTF-8 JSON, all through
 * Newtonsoft.Json with one shared settings object. WriteMessage serializes, writes the prefix and
 * body, then flushes; ReadMessage reads the prefix, pulls exactly that many bytes through
 * ReadExact, then deserializes. Serialize and Deserialize use the same settings on plain strings,
 * with no framing.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace BRASATEC.Desktop.Mcp.LighthouseStudio.Pipe
{
    public static class PipeTransport
    {
        // length-prefixed UTF-8 JSON: [4 bytes little-endian length][json bytes]
        private static readonly JsonSerializerSettings _settings =
            new JsonSerializerSettings { };

        /// <summary>
        /// Largest buffer ReadExact allocates for a single read.
        /// </summary>
        private const int ReadChunkSize = 81920;

        public static void WriteMessage<T>(Stream stream, T message)
        {
            string json = JsonConvert.SerializeObject(message, _settings);
            byte[] jsonBytes = Encoding.UTF8.GetBytes(json);
            byte[] lenBytes = new byte[4];
            // Example: a 300-byte body gives prefix bytes 0x2C, 0x01, 0x00, 0x00.
            lenBytes[0] = (byte)(jsonBytes.Length & 0xFF);
            lenBytes[1] = (byte)((jsonBytes.Length >> 8) & 0xFF);
            lenBytes[2] = (byte)((jsonBytes.Length >> 16) & 0xFF);
            lenBytes[3] = (byte)((jsonBytes.Length >> 24) & 0xFF);
            stream.Write(lenBytes, 0, 4);
            stream.Write(jsonBytes, 0, jsonBytes.Length);
            // Flushing makes the whole frame reach a peer blocked in ReadMessage.
            stream.Flush();
        }

        public static T ReadMessage<T>(Stream stream)
        {
            byte[] lenBytes = ReadExact(stream, 4);
            // Rebuilt low byte first; a top byte of 0x80 or more makes len negative, which
            // ReadExact rejects.
            int len = lenBytes[0] | (lenBytes[1] << 8) | (lenBytes[2] << 16) | (lenBytes[3] << 24);
            byte[] jsonBytes = ReadExact(stream, len);
            string json = Encoding.UTF8.GetString(jsonBytes);
            return JsonConvert.DeserializeObject<T>(json, _settings);
        }

        public static string Serialize<T>(T value)
        {
            return JsonConvert.SerializeObject(value, _settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, _settings);
        }

        private static byte[] ReadExact(Stream stream, int count)
        {
            if (count < 0)
            {
                throw new InvalidDataException("Invalid message length.");
            }
            // grow the result as bytes actually arrive instead of trusting the prefix up front
            byte[] chunk = new byte[Math.Min(count, ReadChunkSize)];
            using (var result = new MemoryStream(chunk.Length))
            {
                int remaining = count;
                while (remaining > 0)
                {
                    // Read may return fewer bytes than asked, so the loop keeps reading until
                    // count is met; a return of zero means the stream ended early.
                    int n = stream.Read(chunk, 0, Math.Min(remaining, chunk.Length));
                    if (n == 0)
                    {
                        throw new EndOfStreamException("Pipe closed before all bytes were read.");
                    }
                    result.Write(chunk, 0, n);
                    remaining -= n;
                }
                // With count 0 the loop never runs and an empty array is returned.
                return result.ToArray();
            }
        }
    }
}
