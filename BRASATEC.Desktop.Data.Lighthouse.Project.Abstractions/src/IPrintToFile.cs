/*
 * An output target for printed surveys. StartPrint takes the file name and project name, the write
 * members emit plain text, headers, labels, lists, separators, script and error text, and EndPrint
 * is the matching last call. Extension and Filter describe the file type; ShowIndex and RemoveHtml
 * are settable options.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public interface IPrintToFile
    {
        string Extension { get; }
        string Filter { get; }
        bool ShowIndex { get; set; }
        bool RemoveHtml { get; set; }
        void StartPrint(string fileName, string projectName);
        void WriteText(string text);
        void WriteTab();
        void WriteLine();
        void WriteLine(string text);
        void Header1(string text);
        void Header2(string text);
        void Header3(string text);
        void Label1(string text);
        void Label2(string text);
        void NumberedList(List<string> items);
        void SeparatorWithText(string text);
        void ShortSeparator();
        void BRASATECScript(string text);
        void TabbedText(string text);
        void TabbedErrorText(string text);
        void ErrorText(string text);
        void EndPrint();
    }
}
