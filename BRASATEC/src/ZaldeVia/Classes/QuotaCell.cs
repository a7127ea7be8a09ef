/*
 * Holds one quota cell: a name, a qualifying expression, a limit, a value and a comment, with -1
 * in limit and value marking a number that has not been set. The same fields take four paths.
 * StudyVerify reports problems into a caller's shared error list. PrintToFile writes a readable
 * report. GetQstObject builds a dictionary item whose logic is converted to Perl.
 * GetElement/SetElement and Save/Load round-trip the fields through clipboard XML and the project
 * text stream, and each pair must keep the same names or the same field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes;

public class QuotaCell : ICloneable<QuotaCell>, ICloneable, IClipboardXml, IPersistProjectData, IStudyNode
{
    public const string ClipboardXmlElementName = "quotaCell";

    private const string ClipboardXmlCurrentVersion = "1";
    private const int CurrentFileVersion = 1;

    public QuotaCell()
    {
        Name = string.Empty;
        Logic = string.Empty;
        AlwaysQualify = false;
        // -1 means "not specified" for both numbers: StudyVerify reports a negative Limit as an
        // error, PrintToFile shows -1 as Undefined, and GetQstObject passes -1 alongside each
        // value.
        Limit = -1;
        Value = -1;
        Comment = string.Empty;
    }

    public string Name { get; set; }
    public string Logic { get; set; }
    public bool AlwaysQualify { get; set; }
    public int Limit { get; set; }
    public int Value { get; set; }
    public string Comment { get; set; }

    public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
    {
        // The prefix is extended per cell, so every message names both the caller's context and
        // this cell, e.g. a prefix "Quota Q1 - " and a cell named A1 give "Quota Q1 - Quota cell
        // 'A1' - ...".
        errorPrefix = errorPrefix + "Quota cell '" + Name + "' - ";

        // A negative limit is an error and exactly zero is only a warning; a positive limit adds
        // nothing.
        if (Limit < 0)
        {
            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"{errorPrefix}The quota cell limit has not been specified."));
        }

        if (Limit == 0)
        {
            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, $"{errorPrefix}The quota cell limit is zero."));
        }

        // Logic is checked only when the cell does not always qualify, so an empty Logic on an
        // always-qualifying cell raises nothing.
        if (!AlwaysQualify)
        {
            errorQueryResults.AddRange(lighthouseProject.VerifyBooleanExpression(Logic, SymbolTableType.Authoring, errorPrefix));
        }
    }

    public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
    {
        oFile.Label1("Quota " + Name);

        oFile.Label2("Value");
        // Only -1 is shown as Undefined; any other negative number is printed as it is.
        if (Value != -1)
        {
            oFile.WriteLine(Value.ToString());
        }
        else
        {
            oFile.ErrorText("Undefined");
            oFile.WriteLine();
        }

        oFile.Label2("Limit");
        if (Limit != -1)
        {
            oFile.WriteLine(Limit.ToString());
        }
        else
        {
            oFile.ErrorText("Undefined");
            oFile.WriteLine();
        }

        oFile.Label2("Logic");
        if (AlwaysQualify)
        {
            oFile.WriteLine("ALWAYS QUALIFY");
        }
        else
        {
            // Trailing whitespace of the script is trimmed before printing.
            oFile.BRASATECScript(Logic.TrimEnd());
            oFile.WriteLine("");
        }

        // The Comment section is left out entirely when the comment is empty.
        if (Comment != "")
        {
            oFile.Label2("Comment");
            oFile.WriteLine(Comment);
        }
    }

    public IQstItem GetQstObject(ICalvaVelManager scriptManager)
    {
        var qstObject = new QstItemDictionary("Cell")
                        {
                            {"name", new QstString(Name)},
                            {"limit", new QstInteger(Limit, -1)}
                        };

        // An always-qualifying cell gets the constant-true expression 1 == 1, so whatever Logic
        // holds is ignored in the output.
        if (AlwaysQualify)
        {
            qstObject.Add("logic", new QstString("1 == 1"));
        }
        else
        {
            // Logic is translated with the manager's authoring symbol table and configuration, the
            // same table StudyVerify uses to check it.
            string logic = ScriptMethods.ScriptToPerl(Logic, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration);
            qstObject.Add("logic", new QstString(logic));
        }

        qstObject.Add("value", new QstInteger(Value, -1));

        return qstObject;
    }

    #region ICloneable Members

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Every field is a string, int or bool, so the copy shares no mutable state with this cell.
    /// </summary>
    public QuotaCell Clone()
    {
        return new QuotaCell
               {
                   AlwaysQualify = AlwaysQualify,
                   Limit = Limit,
                   Comment = Comment,
                   Logic = Logic,
                   Name = Name,
                   Value = Value
               };
    }

    #endregion

    #region IClipboardXml Members

    public string ElementName => ClipboardXmlElementName;

    public XElement GetElement()
    {
        // Child element names here must match those read back in SetElement.
        return new XElement(ClipboardXmlElementName,
                            new XAttribute("version", ClipboardXmlCurrentVersion),
                            new XElement("name", Name),
                            new XElement("limit", Limit),
                            new XElement("value", Value),
                            new XElement("alwaysQualify", AlwaysQualify),
                            new XElement("logic", Logic),
                            new XElement("comment", Comment));
    }

    public void SetElement(XElement xml)
    {
        // An element with another name or version is ignored without error and the cell keeps its
        // current values.
        if (xml.Name == ClipboardXmlElementName)
        {
            if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
                // The explicit XElement casts parse the element text as int and bool.
                Limit = (int)xml.Element("limit");
                Value = (int)xml.Element("value");
                AlwaysQualify = (bool)xml.Element("alwaysQualify");
                Logic = xml.Element("logic").ToPCNewLine();
                Comment = xml.Element("comment").ToPCNewLine();
            }
        }
    }

    #endregion

    #region IPersistProjectData Members

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        // A version below 1 asks whether to convert, and declining throws
        // ProjectConversionCanceledException. Only version 1 has a reader, so any other version,
        // including an accepted conversion, ends in InvalidFileVersionException.
        int ver = reader.ReadLineInt32();
        if (ver < 1 && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        Action nestedAction;
        if (ver == 1)
        {
            nestedAction = doNext;
        }
        else
        {
            throw new InvalidFileVersionException(reader.Line);
        }

        nestedAction();

        void doNext()
        {
            // Order must mirror Save: flag, limit, value, comment, logic as a text block so it may
            // span lines, then name last.
            AlwaysQualify = reader.ReadLineBoolean();
            Limit = reader.ReadLineInt32();
            Value = reader.ReadLineInt32();
            Comment = reader.ReadLine();
            Logic = reader.ReadTextBlock();
            Name = reader.ReadLine();
        }
    }

    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        // The version line comes first because Load reads it to choose a reader.
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(AlwaysQualify);
        writer.WriteLine(Limit);
        writer.WriteLine(Value);
        writer.WriteLine(Comment);
        writer.WriteTextBlock(Logic);
        writer.WriteLine(Name);
    }

    #endregion

    #region IStudyNode Members

    /// <summary>
    /// Cells are leaves in the study tree.
    /// </summary>
    public IEnumerable<IStudyNode> GetStudyNodeChildren()
    {
        return Enumerable.Empty<IStudyNode>();
    }

    public void AcceptVisitor(IStudyNodeVisitor visitor)
    {
        visitor.Visit(this);
    }

    #endregion
}
