using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Files.Readers.TokenFileReader
{

    /// <summary>
    /// An I/O utility to provide text tokenization to all parsing routines
    /// </summary>
    public class TokenFileReader : IDisposable
    {

        /// <summary>
        /// Represents a token reader with a primed queue of data reader by line
        /// and divided by white space (spaces, tabs)
        /// </summary>
        /// <param name="fileName">File to open for reading</param>
        public TokenFileReader(string fileName)
        {
            // File.Exists also returns false for a null or empty name, so those fail here too.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("The file '" + fileName + "' could not be located.");
            }

            FileName = fileName;
            _reader = new StreamReader(fileName);
        }

        /// <summary>
        /// A handle to the underlying stream reader
        /// </summary>
        private StreamReader _reader;

        /// <summary>
        /// The underlying token queue that represents a series of tokens from
        /// line of text.
        /// </summary>
        private readonly Queue<string> _que = new Queue<string>();

        /// <summary>
        /// Name of the file under consideration
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// The current line number being considered
        /// </summary>
        public int Line { get; private set; }

        /// <summary>
        /// The current token (position on the line) being considered
        /// </summary>
        public int Token { get; private set; }

        /// <summary>
        /// Retrieve the next token from the stream.  It does not respect
        /// line boundaries.  If at the end, null is returned.
        /// The tokens returned are delimeted with white spaces: tabs & spaces
        /// </summary>
        /// <returns>
        /// The next token in the stream.
        /// </returns>
        public string GetNextToken()
        {
            string line;

            if (_que.Count == 0)
            {
                // Whitespace-only lines are skipped here without adding to Line, so Line counts
                // only the lines this loop does not skip.
                while ((line = _reader.ReadLine()) != null && line.Trim().Length == 0)
                {
                }

                if (line == null)
                {
                    return null;
                }

                // Everything from the first '#' on is a comment, e.g. "12 7 # note" keeps "12 7 ".
                int iPos = line.IndexOf('#');
                if (iPos >= 0)
                {
                    line = line.Substring(0, iPos);
                }

                // A line holding only a comment is counted, then reading moves on to the next
                // line.
                if (line.Trim().Length == 0)
                {
                    Line++;
                    return GetNextToken();
                }

                Line++;
                // Token restarts per line and is raised before each dequeue, so the first token on
                // a line is position 1.
                Token = 0;
                // Only spaces and tabs separate tokens; empty entries are dropped so runs of
                // delimiters give no empty tokens.
                string[] strTokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in strTokens)
                {
                    _que.Enqueue(s);
                }
            }

            Token++;
            return _que.Dequeue();
        }

        /// <summary>
        /// Retrieves a line from the stream ignoring status on individual tokens.
        /// Throws an exception if part of a line was previously read using
        /// GetNextToken() because the queue would then have materialized an
        /// extra line, and have previously tokenized the line and confuse
        /// this reader.
        /// </summary>
        /// <returns>
        /// The next line in the text stream or null if past EOF.
        /// </returns>
        public string GetNextLine()
        {
            // The whole raw line is returned, with no comment stripping or blank-line skipping,
            // and Line is raised even when the end of the file returns null.
            if (_que.Count == 0)
            {
                Line++;
                return _reader.ReadLine();
            }

            throw new Exception("The token queue is not empty.  You cannot read part of a line.");
        }

        /// <summary>
        /// Seek to the beginning of the file and clear all file pointers as
        /// well as resetting the line counter to 0
        /// </summary>
        public void SeekToBegin()
        {
            _reader.BaseStream.Seek(0, SeekOrigin.Begin);
            // Without discarding buffered data after the seek, the reader would keep returning
            // characters buffered from the old position.
            _reader.DiscardBufferedData();
            Line = 0;
            Token = 0;
            // Clearing the queue drops tokens left over from a partly read line, so the next call
            // starts at the first line of the file.
            _que.Clear();
        }

        #region IDisposable Members

        public void Close()
        {
            // Closing twice does nothing; after Close, any read fails because the reader is gone.
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }
        }

        public void Dispose()
        {
            Close();
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    public static class TokenFileReaderExtensions
    {
        public static int GetPositiveInteger(this TokenFileReader reader, string strErrorField)
        {
            string strToken = reader.GetNextToken();

            if (strToken == null)
            {
                // -1 marks the end of the file, since a valid value is never negative.
                return -1;
            }

            if (!strToken.IsPositiveInteger())
            {
                // Line and Token already point at the bad token, because GetNextToken advanced
                // them before returning it.
                throw new Exception(string.Format("The {3} ({0}) on line {1}, position {2} is not valid.",
                                                  strToken, reader.Line, reader.Token, strErrorField));
            }

            // A token that passes the check but lies outside the int range makes Convert.ToInt32
            // throw OverflowException.
            return Convert.ToInt32(strToken);
        }

        public static int GetInteger(this TokenFileReader reader, string strErrorField, int iEOFCode)
        {
            string strToken = reader.GetNextToken();

            if (strToken == null)
            {
                // The caller picks the end-of-file value, so it should be one the file cannot
                // hold.
                return iEOFCode;
            }

            if (!strToken.IsInteger())
            {
                throw new Exception(string.Format("The {3} ({0}) on line {1}, position {2} is not valid.",
                                                  strToken, reader.Line, reader.Token, strErrorField));
            }

            return Convert.ToInt32(strToken);
        }

        public static double GetNumber(this TokenFileReader reader, CultureInfo locale, string strErrorField)
        {
            string strToken = reader.GetNextToken();

            if (strToken == null)
            {
                // NaN marks the end of the file; callers test it with double.IsNaN, since NaN
                // never equals itself.
                return double.NaN;
            }

            if (!strToken.IsNumber(locale, false))
            {
                throw new Exception(string.Format("The {3} ({0}) on line {1}, position {2} is not valid.",
                                                  strToken, reader.Line, reader.Token, strErrorField));
            }

            // The same locale used for the check parses the value, so decimal separators agree.
            return Convert.ToDouble(strToken, locale);
        }
    }
}
