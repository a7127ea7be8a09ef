using ActiproSoftware.SyntaxEditor;
using Prism.Events;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;
using Selection = BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions.Selection;

namespace BRASATEC.LighthouseStudio.Models
{
    /// <summary>
    /// Sets the syntax language that the find-and-replace panel uses for the active editor.
    /// </summary>
    public class ChangeFindAndReplaceLanguage : PubSubEvent<SyntaxLanguage> { }

    /// <summary>
    /// Sets the label shown for the text being searched.
    /// </summary>
    public class ChangeFindAndReplaceTextLabel : PubSubEvent<string> { }

    //Used for the binding
    public class ChangeFindAndReplaceText : PubSubEvent<FindAndReplaceText> { }

    //Sent when the binding has been changed successfully
    public class FindAndReplaceTextChanged : PubSubEvent<FindAndReplaceText> { }

    //Used for the binding
    public class ChangeFindAndReplaceSelection : PubSubEvent<Selection> { }

    //Sent when the binding has been changed successfully
    public class FindAndReplaceSelectionChanged : PubSubEvent<Selection> { }

}
