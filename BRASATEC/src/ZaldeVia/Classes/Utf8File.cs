/*
 * Wraps an independent writer and reader for text files: Create opens a UTF-8 writer, OpenForRead
 * opens a reader, and Close or Dispose releases whichever is open. Write methods need Create
 * first, and read methods need OpenForRead first. LineNum counts lines consumed through ReadLine
 * and Read since the last OpenForRead.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    ///     Wrapper class for I/O related to processing of UTF8 encoded files.
    /// </summary>
    [Obsolete("Rafactor to anything else")]
    public class Utf8File : IDisposable
    {
        #region Member Data

        private StreamReader _reader;

        private readonly Regex _newLineRegEx = new Regex("\r\n|\n|\r",
            RegexOptions.Multiline | RegexOptions.Compiled);

        private StreamWriter _writer;

        #endregion Member Data

        #region Constructor/Destructor

        public Utf8File()
        {
        }

        #endregion Constructor/Destructor

        #region Properties

        public int LineNum { get; private set; }

        #endregion Properties

        #region Public Interface

        public void Create(string strFile, bool bUsePreamble)
        {
            // Passing false for append truncates an existing file; a true bUsePreamble writes a
            // UTF-8 byte-order mark at the start.
            _writer = new StreamWriter(strFile, false, new UTF8Encoding(bUsePreamble));
        }

        public void OpenForRead(string strFile)
        {
            LineNum = 0;
            // FileShare.ReadWrite lets other processes keep the file open for writing while it is
            // read; the reader picks its encoding from a byte-order mark and falls back to UTF-8.
            _reader =
                new StreamReader(File.Open(strFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), true);
        }

        /// <summary>
        /// LineNum counts each CRLF, LF or CR in the chunk as one line. Only the characters actually
        /// read are returned, so a short read at the end yields a shorter string.
        /// </summary>
        public string Read(int iNumCharacters)
        {
            char[] acBuff = new char[iNumCharacters];
            int iRead = _reader.Read(acBuff, 0, iNumCharacters);
            string strBuff = new string(acBuff, 0, iRead);

            MatchCollection
                atchNewLines = _newLineRegEx
                    .Matches(
                        strBuff);
            LineNum += atchNewLines.Count;

            return strBuff;
        }

        public string ReadLine()
        {
            // The count goes up even at end of stream, where ReadLine returns null.
            LineNum++;
            return _reader.ReadLine();
        }


        public void WriteBlankLines(int iNumBlankLines)
        {
            for (int i = 0; i < iNumBlankLines; i++)
            {
                _writer.WriteLine();
            }
        }

        public void WriteLine(string strText)
        {
            _writer.WriteLine(strText);
        }

        public void Write(string strText)
        {
            _writer.Write(strText);
        }

        public bool AtEndOfFile()
        {
            return _reader.EndOfStream;
        }

        /// <summary>
        /// Setting each field to null makes a repeated Close or Dispose do nothing.
        /// </summary>
        public void Close()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }

            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        #endregion Public Interface
    }
}
