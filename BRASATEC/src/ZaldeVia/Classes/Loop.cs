/*
 * Holds a loop definition: a loop name, the name of the list it runs over, and a RandomSequence of
 * anchor questions, and keeps these in step with project edits. It round-trips through two
 * formats, each carrying a version marker that the reader checks first: the line-based project
 * file via Save and Load, and clipboard XML via GetElement and SetElement. As a message listener
 * it first lets the anchor questions react to an event. It then follows list renames and deletions
 * by updating or blanking ListName. Equality, hashing and ToString all use the same six values:
 * Name, ListName and four anchor question fields.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;


namespace BRASATEC.ZaldeVia.Classes
{
    public class Loop : ICloneable<Loop>, System.ICloneable, IEquatable<Loop>, IMessageEventListener, IPersistProjectData, IClipboardXml
    {
        /// <summary>
        /// Save writes this as its first line, and Load has a branch for this version only.
        /// </summary>
        private const int CurrentFileVersion = 1;

        /// <summary>
        /// Current Clipboard Xml Version
        /// </summary>
        const string ClipboardXmlCurrentVersion = "1";

	    /// <summary>
	    /// Root element name for clipboard XML; SetElement ignores any element whose name differs
	    /// or whose version attribute is not exactly ClipboardXmlCurrentVersion.
	    /// </summary>
	    public const string ClipboardXmlElementName = "loop";

        /// <summary>
        /// Empty strings and a fresh RandomSequence let ToString, Equals and ProcessMessage
        /// dereference AnchorQuestions and call ListName.Equals on a new instance.
        /// </summary>
        public Loop()
        {
            Name = String.Empty;
            ListName = String.Empty;
            AnchorQuestions = new RandomSequence();
        }

        /// <summary>
        /// Loop Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// List Name associated with the loop
        /// </summary>
        public string ListName { get; set; }

        /// <summary>
        /// Anchor questions
        /// </summary>
        public RandomSequence AnchorQuestions { get; set; }

        #region Overrides
        public override string ToString()
        {
            return "Loop(" +
                "Name = " + Name + 
                ", ListName = " + ListName + 
                ", Anchor Question 1 = " + AnchorQuestions.Question1 + 
                ", Anchor Question 2 = " + AnchorQuestions.Question2 +
                ", Previous Question 1 = " + AnchorQuestions.PreviousQuestion1 +
                ", Previous Question 2 = " + AnchorQuestions.PreviousQuestion2 +
                ")";
        }
        
        /// <summary>
        /// Combines the same six values that Equals compares, so equal loops hash equally. Each
        /// step multiplies by 31 and adds the field hash, using 0 for null; from 17 the first step
        /// gives 17*31 + h(Name) = 527 + h(Name). Overflow wraps in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + (Name == null ? 0 : Name.GetHashCode());
            hash = hash * 31 + (ListName == null ? 0 : ListName.GetHashCode());
            hash = hash * 31 + (AnchorQuestions.Question1 == null ? 0 : AnchorQuestions.Question1.GetHashCode());
            hash = hash * 31 + (AnchorQuestions.Question2 == null ? 0 : AnchorQuestions.Question2.GetHashCode());
            hash = hash * 31 + (AnchorQuestions.PreviousQuestion1 == null ? 0 : AnchorQuestions.PreviousQuestion1.GetHashCode());
            hash = hash * 31 + (AnchorQuestions.PreviousQuestion2 == null ? 0 : AnchorQuestions.PreviousQuestion2.GetHashCode());
            return hash;
        }

        public override bool Equals(object obj)
        {
            // A null argument or any non-Loop object fails the cast and yields false.
            var loop = obj as Loop;
            return loop != null && Equals(loop);
        }
        #endregion

        #region ICloneable<Loop> Members

        /// <summary>
        /// Name and ListName are immutable strings and can be shared, while the anchor questions
        /// are copied through RandomSequence.Clone rather than by sharing the reference.
        /// </summary>
        public Loop Clone()
        {
            return new Loop { AnchorQuestions = AnchorQuestions.Clone(), ListName = ListName, Name = Name };
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IEquatable<Loop> Members

        public bool Equals(Loop other)
        {
            if (other==null)
            {
                return false;
            }
            // Uses case-sensitive string ==, unlike the case-insensitive list name matching in
            // ProcessMessage. Only the four anchor question fields of the sequence take part.
            return other.ListName == ListName &&
                   other.Name == Name &&
                   other.AnchorQuestions.Question1 == AnchorQuestions.Question1 &&
                   other.AnchorQuestions.Question2 == AnchorQuestions.Question2 &&
                   other.AnchorQuestions.PreviousQuestion1 == AnchorQuestions.PreviousQuestion1 &&
                   other.AnchorQuestions.PreviousQuestion2 == AnchorQuestions.PreviousQuestion2;
        }

        #endregion

        /// <summary>
        /// The listener id is the runtime type name, so a subclass reports its own name.
        /// </summary>
        string IMessageEventListener.Id { get { return GetType().Name; } }

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            //process if the anchor questions message is that a variable has changed or been deleted
            var response = AnchorQuestions.ProcessMessage(messageEvent, dependencies);
            // If the anchor questions report failure, their response is returned as is and
            // ListName is left untouched.
            if (!response.Success)
                return response;
            
            // Matching ignores case: a rename from "Brands" to "Makes" also updates a loop whose
            // ListName is "BRANDS". Other event types fall through with no change.
            switch (messageEvent)
            {
                //if a list has been renamed and the loop list is the list that has been changed, assign the new list name
                case ListNameChangedEvent listNameChangedEvent when ListName.Equals(listNameChangedEvent.OldListName, StringComparison.OrdinalIgnoreCase):
                    ListName = listNameChangedEvent.NewListName;
                    break;
                //lists that are deleted, if any is the loop list, assign loop list accordingly
                case ListsDeletedEvent listsDeletedEvent when listsDeletedEvent.Items.Any(x => ListName.Equals(x, StringComparison.OrdinalIgnoreCase)):
                    // An empty ListName leaves the loop tied to no list.
                    ListName = string.Empty;
                    break;
            }

            return new MessageEventResponse();
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            // Versions below 1 are tolerated only if the reader agrees to convert. Even then, only
            // version 1 has a loader, so any other value ends in InvalidFileVersionException
            // carrying the reader's current line.
            if (version < 1 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadAction;
            switch (version)
            {
                case 1:
                    loadAction = () =>
                    {
                        // Read order must match Save exactly: name, list name, then the anchor
                        // question block. A fresh RandomSequence replaces the old one before it
                        // loads.
                        Name = reader.ReadLine();
                        ListName = reader.ReadLine();
                        AnchorQuestions = new RandomSequence();
                        AnchorQuestions.Load(reader, projectConversion, dependencies);
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
            loadAction();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the layout that Load's version 1 branch reads back, starting with the
            // version.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine(ListName);
            AnchorQuestions.Save(writer, dependencies);
        }


        public string ElementName { get { return ClipboardXmlElementName; } }

        public XElement GetElement()
        {
            // The anchorquestions children are written in their own order, which does not matter
            // because SetElement looks each one up by name.
            return new XElement(ClipboardXmlElementName,
                        new XAttribute("version", ClipboardXmlCurrentVersion),
                        new XElement("name", Name),
                        new XElement("listname", ListName),
                        new XElement("anchorquestions",
                            new XElement("previousquestion1", AnchorQuestions.PreviousQuestion1),
                            new XElement("previousquestion2", AnchorQuestions.PreviousQuestion2),
                            new XElement("question1", AnchorQuestions.Question1),
                            new XElement("question2", AnchorQuestions.Question2)
                                )
                    );
        }

        public void SetElement(XElement xml)
        {
            // An element with another name or version is ignored, and the loop keeps its current
            // values.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // A null result from ToPCNewLine becomes an empty string, so these properties are
                // never set to null here.
                Name = xml.Element("name").ToPCNewLine() ?? string.Empty;
                ListName = xml.Element("listname").ToPCNewLine() ?? string.Empty;
                AnchorQuestions = new RandomSequence();
                var anchor = xml.Element("anchorquestions");
                // Without an anchorquestions element, the loop keeps the new, empty
                // RandomSequence.
                if (anchor != null)
                {
                    AnchorQuestions.PreviousQuestion1 =
                                anchor.Element("previousquestion1").ToPCNewLine() ?? string.Empty;
                    AnchorQuestions.PreviousQuestion2 =
                                anchor.Element("previousquestion2").ToPCNewLine() ?? string.Empty;
                    AnchorQuestions.Question1 = anchor.Element("question1").ToPCNewLine() ?? string.Empty;
                    AnchorQuestions.Question2 = anchor.Element("question2").ToPCNewLine() ?? string.Empty;
                }
            }
        }
    }
}
