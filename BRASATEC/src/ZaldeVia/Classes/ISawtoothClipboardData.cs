using System.Collections.Generic;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Defines a representation of the data held within the Windows clipboard as understood by the
/// Lighthouse Studio application.
/// </summary>
public interface ISawtoothClipboardData
{
    /// <summary>
    /// Gets the source study for the most recently gathered clipboard data.
    /// </summary>
    string SourceStudy { get; }

    /// <summary>
    /// Gets or sets the value of the <see cref="ISawtoothClipboardData"/>'s plain-text content.
    /// </summary>
    string Text { get; set; }

    /// <summary>
    /// Gets an <see cref="XElement"/> representing the application's clipboard format version of the
    /// current clipboard contents.
    /// </summary>
    XElement Xml { get; }

    /// <summary>
    /// Gathers the contents of the Windows clipboard, as well as any associated references for the
    /// application data embedded within the clipboard content.
    /// </summary>
    void GetClipboardData();

    /// <summary>
    /// Either places the <see cref="XElement"/> of the <see cref="ISawtoothClipboardData">clipboard</see> onto the Windows clipboard,
    /// or takes the plain text from the <see cref="ISawtoothClipboardData">clipboard</see> and places it onto the Windows clipboard.
    /// </summary>
    bool SetClipboardData(XElement xmlToSet = null);

    /// <summary>
    /// Returns the <see cref="Text"/> split by systemic line terminators.
    /// </summary>
    IEnumerable<string> TextAsList();
}
