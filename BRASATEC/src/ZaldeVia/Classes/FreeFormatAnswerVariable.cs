using System.Xml.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Represents an instance of a free format answer type (e.g., text, number)
/// </summary>
public abstract class FreeFormatAnswerVariable<T>: FreeFormatVariable<T> where T: IFreeFormatVariable
{		
	protected FreeFormatAnswerVariable(FreeFormatVariableInputType variableType, string qstType, string clipboardElementName): base(variableType, qstType, clipboardElementName)
	{
		// Starts empty rather than null until settings are read.
		ErrorText = string.Empty;
	}

	protected override void SetElementHandler(XElement xml)
	{
		// Reads the "errorText" child of the saved settings and converts its line breaks to
		// Windows style, so the message matches text typed in the desktop editor.
		ErrorText = xml.Element("errorText").ToPCNewLine();
	}

	public string ErrorText { get; set; }
}
