using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using Alphaleonis.Win32.Filesystem;
using ActiproSoftware.WinUICore.Commands;
using ActiproSoftware.WinUICore.Input;
using ActiproSoftware.SyntaxEditor;
using System.Windows.Threading;
using System.Windows;

namespace BRASATEC.ZaldeVia.Classes
{
    internal static class HtmlAgilityPackExtensions
    {
        /// <summary>
        /// Walks the node's XPath one step at a time, looking for each step among the children
        /// of the element matched by the step before. Returns null unless every step is matched.
        /// </summary>
        public static HtmlElement ToHtmlElement ( this HtmlNode node, System.Windows.Forms.HtmlDocument document )
        {
            if(document == null)
                return null;

            HtmlElementCollection elems = document.All;
            HtmlElement found = null;

            // Matches one XPath step such as "/div[2]", capturing the tag name and its optional
            // 1-based position. "/html[1]/body[1]/div[2]" yields three matches.
            Regex re = new Regex(@"/(?<tag>\w+)(?:\[(?<index>\d+)\])?");
            int foundMatch = 0;
            int elemNum = 0;

            foreach(Match m in re.Matches(node.XPath))
            {
                int idx = -1;
                elemNum++;

                if(m.Groups["index"] != null)
                    idx = Int32.Parse(m.Groups["index"].Value);

                string tag = m.Groups["tag"].Value.ToLower();
                int tagIdx = 1;
                // Positions are counted among the children with the same tag, in document
                // order, starting at 1 to match XPath.
                foreach(HtmlElement e in elems)
                {
                    if(e.TagName.ToLower() == tag)
                    {
                        if(tagIdx == idx)
                        {
                            found = e;
                            // Later steps are searched only under the element just found.
                            elems = e.Children;
                            foundMatch++;
                            break;
                        }
                        tagIdx++;
                    }
                }
                // Stops at the first step with no match, so foundMatch then falls behind elemNum
                // and the result is null.
                if(foundMatch != elemNum)
                    break;
            }

            return foundMatch == elemNum ? found : null;
        }
    }

    public static class SyntaxEditorExtensions
    {
        public static void RemoveDefaultLowerCaseBinding ( this SyntaxEditor syntaxEditor )
        {
            // Removes only the first Ctrl+U link. The loop breaks right after RemoveAt, so the
            // index shift caused by the removal never matters.
            for(int i = 0; i < syntaxEditor.CommandLinks.Count; i++)
            {
                CommandLink link = syntaxEditor.CommandLinks[i];
                if(link.KeyBinding.Modifiers == ModifierKeys.Control && link.KeyBinding.Key == Keys.U)
                {
                    syntaxEditor.CommandLinks.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// With an empty selection, inserts both tags at the caret. If the selection already starts
        /// and ends with the tags, removes them. Otherwise wraps the selection in them. Either way
        /// the changed text is left selected.
        /// </summary>
        public static void ToggleTagsAroundSelection ( this SyntaxEditor syntaxEditor, string startTag, string endTag )
        {
            if(syntaxEditor.SelectedView.Selection.IsZeroLength)
            {
                syntaxEditor.SelectedView.InsertSurroundingText(startTag, endTag);
            }
            else if(syntaxEditor.SelectedView.SelectedText.Length >= (startTag.Length + endTag.Length) && syntaxEditor.SelectedView.SelectedText.StartsWith(startTag)
            && syntaxEditor.SelectedView.SelectedText.EndsWith(endTag))
            {
                // Offset and length are taken before the replacement so the unwrapped text can be
                // reselected. For "<b>x</b>" with "<b>" and "</b>", the selection is 8 long and
                // becomes 8 - 3 - 4 = 1.
                int startPos = syntaxEditor.SelectedView.Selection.FirstOffset;
                int length = syntaxEditor.SelectedView.Selection.Length;

                syntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.Default, syntaxEditor.SelectedView.SelectedText.Substring(startTag.Length, syntaxEditor.SelectedView.SelectedText.Length - startTag.Length - endTag.Length), DocumentModificationOptions.None);
                syntaxEditor.SelectedView.Selection.SelectRange(startPos, length - startTag.Length - endTag.Length);
            }
            else
            {
                // The start offset and length are read before insertion. The new selection spans
                // the start tag, the original text and the end tag.
                int startPos = syntaxEditor.SelectedView.Selection.FirstOffset;
                int length = syntaxEditor.SelectedView.Selection.Length;
                syntaxEditor.SelectedView.InsertSurroundingText(DocumentModificationType.Default, startTag, endTag, true);
                syntaxEditor.SelectedView.Selection.SelectRange(startPos, startTag.Length + length + endTag.Length);
            }
            syntaxEditor.SelectedView.ScrollToCaret();
        }
    }

    public static class ListViewItemCollectionExtensions
    {
        public  static void MoveUp(this ListView lv, ListView.SelectedListViewItemCollection oSelectedItems)
        {
            // Indices are taken in ascending order for moving up, so the top item moves first into
            // the free slot above it.
            lv.RearrangeListViewItems(oSelectedItems.Cast<ListViewItem>().Select(x => x.Index).ToArray(), -1);
        }

        public static void MoveUp(this ListView lv, ListView.SelectedIndexCollection oSelectedIdxs)
        {
            // Copied into an array because the selected-index collection changes as items are
            // removed and reselected during the move.
            int[] aiNewIndices = new int[lv.SelectedIndices.Count];
            lv.SelectedIndices.CopyTo(aiNewIndices, 0);
            lv.RearrangeListViewItems(aiNewIndices, -1);
        }
        public static void MoveUp(this ListView lv, params int[] oIndices)
        {
            lv.RearrangeListViewItems(oIndices, -1);
        }
        public static void MoveDown(this ListView lv, ListView.SelectedListViewItemCollection oSelectedItems)
        {
            // Reversed so the lowest selected item moves first. Moving in ascending order would
            // make adjacent selected items swap back past one another.
            lv.RearrangeListViewItems(oSelectedItems.Cast<ListViewItem>().Select(x => x.Index).Reverse().ToArray(), + 1);
        }
        public static void MoveDown(this ListView lv, ListView.SelectedIndexCollection oSelectedIdxs)
        {
            int[] aiNewIndices = new int[lv.SelectedIndices.Count];
            lv.SelectedIndices.CopyTo(aiNewIndices, 0);
            lv.RearrangeListViewItems(Enumerable.Reverse(aiNewIndices), +1);
        }
        public static void MoveDown(this ListView lv, params int[] oIndices)
        {
            lv.RearrangeListViewItems(Enumerable.Reverse(oIndices), +1);
        }

        /// <summary>
        /// Each item is removed and reinserted at index + iDirection, then reselected. Item
        /// repaints are held back until EndUpdate, and Select gives the list focus afterwards.
        /// </summary>
        private static void RearrangeListViewItems(this ListView lv, IEnumerable<int> oIndices, int iDirection)
        {
            lv.BeginUpdate();
            foreach(int index in oIndices)
            {
                ListViewItem lvi = lv.Items[index];
                lvi.Remove();
                lv.Items.Insert(index + iDirection, lvi);
                lvi.Selected = true;
                lvi.EnsureVisible();
            }
            lv.EndUpdate();
            lv.Select();
        }
    }

    public class BinaryFile
    {
        private System.IO.BinaryReader reader;
        private System.IO.BinaryWriter writer;

        /// <summary>
        /// Writes a 1- or 2-byte length prefix followed by the UTF-8 bytes. The limit is on bytes,
        /// not characters: "é" counts as 2. Any other prefix width throws.
        /// </summary>
        public void WriteString2(int iPrefixWidth, string strValue)
        {
            System.Byte[] abytValue = System.Text.Encoding.UTF8.GetBytes(strValue);

            switch(iPrefixWidth)
            {
                case 1:
                    if(abytValue.Length > 255)
                        throw new System.ArgumentException();
                    writer.Write((System.Byte)abytValue.Length);
                    break;
                case 2:
                    if(abytValue.Length > 65535)
                        throw new System.ArgumentException();
                    // Written as an unsigned 16-bit value, so lengths up to 65535 fit in the
                    // 2-byte prefix.
                    writer.Write((System.UInt16)abytValue.Length);
                    break;
                default:
                    throw new System.ArgumentException();
            }

            writer.Write(abytValue);
        }

        /// <summary>
        /// Flushes first, then reports the current position of the underlying stream as a double.
        /// </summary>
        public double ByteOffset2()
        {
            writer.BaseStream.Flush();
            return writer.BaseStream.Position;
        }
        public void Create(string strFile)
        {
            // FileMode.Create truncates an existing file.
            writer = new System.IO.BinaryWriter(System.IO.File.Open(strFile, System.IO.FileMode.Create));
        }
        public void OpenForRead(string strFile)
        {
            reader = new System.IO.BinaryReader(System.IO.File.Open(strFile, System.IO.FileMode.Open));
        }

        public System.Byte ReadByte()
        {
            return reader.ReadByte();
        }
        public double ReadDouble()
        {
            return reader.ReadDouble();
        }
        public int ReadInt()
        {
            return reader.ReadInt32();
        }
        public System.Int16 ReadShort()
        {
            return reader.ReadInt16();
        }
        /// <summary>
        /// Expects a 4-byte Int32 byte count and then that many UTF-8 bytes, the layout WriteString
        /// produces. Strings written by WriteString2 use a 1- or 2-byte prefix instead.
        /// </summary>
        public System.String ReadString()
        {
            int iValueCount = ReadInt();
            System.Byte[] abytValue = ReadByteArray(iValueCount);
            return System.Text.Encoding.UTF8.GetString(abytValue);
        }

        public System.Byte[] ReadByteArray(int iNumBytes)
        {
            return reader.ReadBytes(iNumBytes);
        }
        public void WriteByte(System.Byte bytValue)
        {
            writer.Write(bytValue);
        }
        public void WriteDouble(double dValue)
        {
            writer.Write(dValue);
        }
        public void WriteInt(int iValue)
        {
            writer.Write(iValue);
        }
        public void WriteUInt32(uint iValue)
        {
            writer.Write(iValue);
        }
        public void WriteShort(System.Int16 nValue)
        {
            writer.Write(nValue);
        }
        /// <summary>
        /// Length prefix is the UTF-8 byte count written as Int32, matching what ReadString reads.
        /// </summary>
        public void WriteString(System.String strValue)
        {
            System.Byte[] abytValue = System.Text.Encoding.UTF8.GetBytes(strValue);
            WriteInt(abytValue.Length);
            WriteByteArray(ref abytValue);
        }
        public void WriteByteArray(ref System.Byte[] abytValues)
        {
            writer.Write(abytValues);
        }

        /// <summary>
        /// Either stream may be null, depending on whether Create or OpenForRead was used.
        /// </summary>
        public void Close()
        {
            if(writer != null)
                writer.Close();
            if(reader != null)
                reader.Close();
        }
    }

    public class CsvFile
    {
        private Utf8File m_oFile;

        public int LineNum
        {
            get { return m_oFile.LineNum; }
        }
        public void CloseFile()
        {
            if(m_oFile != null)
            {
                m_oFile.Close();
                m_oFile = null;
            }
        }
        /// <summary>
        /// Clears oRecord and fills it with the fields of the next line. Returns false at end of
        /// file. Any error is rethrown with the line number and file name.
        /// </summary>
        public bool GetNextRecord(List<string> oRecord)
        {
            int lCharNum = 0;               // Character number in our message (strLine).
            string strLine = "";            // Single line read from the file.
            string strField = "";           // Single field read from the record.

            try
            {
                // Initialize our Message (record) list to empty.
                oRecord.Clear();

                // Check if we have reached the end of the file.
                if(m_oFile.AtEndOfFile())
                    return false;

                // Read in the next line.
                strLine = m_oFile.ReadLine();
                // A record must fit on one line. Carriage returns and line feeds are rejected even
                // inside quotes.
                if(strLine.IndexOf("\r") >= 0)
                    throw new Exception("An unexpected carriage return character was encountered.");
                if(strLine.IndexOf("\n") >= 0)
                    throw new Exception("An unexpected line feed character was encountered.");

                // Parse in the fields from the CSV line.
                lCharNum = 1;
                // The position is 1-based. GetNextField consumes the comma that ends each field
                // and returns false once past the end of the line.
                while(GetNextField(strLine, ref lCharNum, ref strField))
                    oRecord.Add(strField);

                // Add on field if the last character was one.
                if(strLine.EndsWith(","))
                    oRecord.Add("");

                return true;
            }
            catch(Exception oErr)
            {
                throw new Exception("The following error occurred while reading line " + m_oFile.LineNum + " of the file \"" + m_strFilename + "\":\n\n" + oErr.Message);
            }
        }
        public void OpenFile(string strFilename)
        {
            if(!Alphaleonis.Win32.Filesystem.File.Exists(strFilename))
                throw new Exception("Cannot open the file \"" + strFilename + "\".  It does not exist.");

            // Create our unicode file.
            m_oFile = new Utf8File();
            m_oFile.OpenForRead(strFilename);
            m_strFilename = strFilename;
        }

        private string m_strFilename = "";

        public CsvFile()
        {
            m_oFile = null;
            m_strFilename = "";
        }
        /// <summary>
        /// Closes the file if CloseFile was never called.
        /// </summary>
        ~CsvFile()
        {
            if(m_oFile != null)
            {
                m_oFile.Close();
                m_oFile = null;
            }
        }

        /// <summary>
        /// Reads one field starting at lCharNum and leaves lCharNum just past the comma that ends
        /// it. A field may be quoted, and a doubled quote inside quotes stands for one quote:
        /// "a""b" gives a"b.
        /// </summary>
        private bool GetNextField(string strLine, ref int lCharNum, ref string strField)
        {
            string strChar;                 // Character under inspection.

            // Initialize our Field to empty.
            strField = "";

            // Check if we have reach the end if the string.
            if(lCharNum > strLine.Length)
                return false;

            // Initialize our control variables.
            bool bQuotes = false;           // Flag to indicate we started the field with a quote.
            // Set after a quote inside a quoted field. A following quote makes it an escaped
            // quote, and a following comma ends the field. Any other character apart from spaces
            // and tabs is an error.
            bool bPendingEnd = false;       // Flag to indicate we MIGHT be done with the quote.
            bool bFirstChar = true;         // Flag to indicate we are processing the first character of the field.

            // Outter loop (stops at first comma found outside of a quoted string).
            while(lCharNum <= strLine.Length)
            {
                // Read the next character from the line.
                strChar = strLine[lCharNum - 1].ToString();
                // Advanced before the character is handled, so on a comma break lCharNum already
                // points past the comma.
                lCharNum++;

                // Check for quote character.
                if(strChar == "\"")
                {
                    if(bFirstChar)
                    {
                        // If the first character is a quote, then we are starting a quote.
                        bQuotes = true;
                        // Only a quote that comes before any other field character, ignoring
                        // leading spaces, opens a quoted field. A quote anywhere else needs
                        // bPendingEnd or bQuotes, or it throws.
                        bFirstChar = false;
                    }
                    else if(bPendingEnd)
                    {
                        // Was our previous character an embedded quote?
                        bPendingEnd = false;
                        strField += "\"";
                    }
                    else if(bQuotes)
                    {
                        // Maybe we are closing out the field.  Need to see what the next character is.
                        bPendingEnd = true;
                    }
                    else
                        throw new Exception("Missing the opening quote character.");
                }
                // Check for a comma.  A comma can be inside a quoted field.  Hence the reason
                // for checking this BEFORE checking for leading spaces.  By checking for the
                // comma first, the leading spaces are maintained for quoted fields.
                else if(strChar == ",")
                {
                    // If we are not inside of quotes, then this is the end of the Field.  Otherwise
                    //  we just append the comma to our Field.
                    if(!bQuotes || (bQuotes & bPendingEnd))
                        break;
                    else
                        strField += ",";
                }
                // Check for leading spaces, which needs to be ignored.
                else if((strChar == " " || strChar == "\t") & bFirstChar)
                {
                    // Do nothing.  Simply eat the leading spaces.
                }
                // Check for trailing spaces on a quoted string, which needs to be ignored.
                else if((strChar == " " || strChar == "\t") & bQuotes & bPendingEnd)
                {
                    // Eat all trailing spaces.
                    if(lCharNum <= strLine.Length)
                    {
                        // Skips spaces and tabs after a closing quote. The loop reads one
                        // character past the last space, so lCharNum is stepped back to let the
                        // outer loop handle that character.
                        while((strChar == " " || strChar == "\t") && lCharNum <= strLine.Length)
                        {
                            strChar = strLine[lCharNum - 1].ToString();
                            lCharNum++;
                        }
                        lCharNum--;
                    }
                }
                // At this point, we should just have characters to save into our string.
                else
                {
                    // Any other character right after a closing quote means a lone quote sat
                    // inside a quoted field.
                    if(bPendingEnd)
                        throw new Exception("Invalid quote character - To have a quote within quotes, two quote characters need to be used.");

                    // Mark that we are no longer processing the first character of the Field.
                    bFirstChar = false;

                    // Save the character to our Field.
                    strField += strChar;
                }
            }

            // Check that we have closed out our quote.
            if(bQuotes && !bPendingEnd)
                throw new Exception("Missing the closing quote character.");

            // Strip leading and trailing spaces on an unquoted field.
            if(!bQuotes)
                strField = strField.Trim();

            // Return our success state.
            return true;
        }
    }
}
