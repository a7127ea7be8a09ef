using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Output target for printed studies; calls go between StartPrint and EndPrint.
    /// </summary>
    public interface IPrintToFile
    {
        /// <summary>
        /// When true, HTML markup is stripped from printed text.
        /// </summary>
        bool RemoveHtml { get; set; }
        bool ShowIndex { set; }
        string Filter { get; }
        /// <summary>
        /// Verb used to open the finished file.
        /// </summary>
        string ShellOperation { get; }

        void EndPrint();

        void Header1(string strText);

        void Header2(string strText);

        void Header3(string strText);

        void Label1(string strText);

        void Label2(string strText);

        void NewLine();

        void NumberedList(List<string> colStrItems);

        void SeparatorWithText(string strText);

        void ShortSeparator();

        void BRASATECScript(string strText);

        void StartPrint(string strFile, string strStudyName);

        void TabbedText(string strText);

        void TabbedErrorText(string strText);

        void ErrorText(string strText);

        void WriteLine(string strText);

        void WriteLine();

        void WriteTab();

        void WriteText(string strText);
    }
}
