/*
 * Holds a script span as 1-based lines and columns taken from ANTLR tokens, and can turn it back
 * into character offsets. The constructors copy the token positions and then check that start does
 * not come after stop. ConvertToRange finds every newline in the script and uses those offsets to
 * map each endpoint to an index.
 */
using System;
using System.Collections.Generic;
using Antlr4.Runtime;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// A region, similar to the <see cref="ScriptRange"/>, defined in the "real world" of line and column.
    /// </summary>
    public class ScriptRegion
    {
        public int StartLine { get; } = -1;

        public int StartColumn { get; } = -1;

        public int StopLine { get; } = -1;

        public int StopColumn { get; } = -1;

        public ScriptRegion(IToken start, IToken stop)
        {
            if (stop != null)
            {
                StartLine = start.Line;
                // ANTLR columns are 0-based, so a token "abc" at column 4 gives StartColumn 5 and
                // StopColumn 4 + 3 = 7, the 1-based columns of its first and last characters.
                // Without a stop token all four positions keep their -1 defaults.
                StartColumn = start.Column + 1;
                StopLine = stop.Line;
                StopColumn = stop.Column + stop.Text.Length;
            }

            CheckStartStop();
        }

        public ScriptRegion(IToken token) : this(token, token)
        {
        }

        public ScriptRegion(ParserRuleContext context) : this(context.Start, context.Stop)
        {
        }

        public ScriptRange ConvertToRange(string script, string newLine)
        {
            var newLineIndexes = AllIndexesOf(script, newLine);

            var start = LineColumnToIndex(newLineIndexes, newLine.Length, StartLine, StartColumn, nameof(StartLine));
            var stop = LineColumnToIndex(newLineIndexes, newLine.Length, StopLine, StopColumn, nameof(StopLine));

            return new ScriptRange(start, stop);
        }

        private void CheckStartStop()
        {
            if (StartLine > StopLine || (StartLine == StopLine && StartColumn > StopColumn))
            {
                throw new IndexOutOfRangeException("Start is after Stop.");
            }
        }

        /// <summary>
        /// The first search starts at 0, and each later search resumes just past the previous
        /// match, so matches never overlap. It uses the shared TokenUtilities.StringComparison.
        /// </summary>
        private List<int> AllIndexesOf(string value, string searchFor)
        {
            var indexes = new List<int>();
            var index = 0;
            var searchOffset = 0;
            while (true)
            {
                index = value.IndexOf(searchFor, index + searchOffset, TokenUtilities.StringComparison);
                searchOffset = searchFor.Length;

                if (index == -1)
                {
                    break;
                }

                indexes.Add(index);
            }

            return indexes;
        }

        private int LineColumnToIndex(List<int> newLineIndexes, int newLineLength, int line, int column, string complaintProperty)
        {
            if (newLineIndexes.Count < line - 1)
            {
                throw new ArgumentException("The script has fewer lines than " + complaintProperty + ".");
            }

            var lineOffset = line > 1 ? newLineIndexes[line - 2] + newLineLength : 0;
            var index = lineOffset - line + column;
            return index;
        }
    }
}
