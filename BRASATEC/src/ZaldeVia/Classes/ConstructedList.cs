/*
 * Represents a list whose members come from a named parent list through a script. It carries that
 * list through versioned text load and save, clipboard XML, export as a QST dictionary, study
 * verification and printed survey output. Parent and Script are plain strings that are resolved
 * only when used: through a list manager when verifying or printing, and through the script
 * manager when exporting. Rename events keep Parent or Name in step with renamed lists. Print
 * settings live in a separate PrintSettings object, which the save, clipboard and print paths
 * handle after the list's own fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes {
    public class ConstructedList : ICloneable<ConstructedList>, ICloneable, IQList, ICloneable<IQList>, IMessageEventListener, IPersistProjectData, ISupportSurveyPreviewMode, IClipboardXml, IPrintSurvey, IStudyNode {
        // ---------------------------------------------------------------------
        #region Member Variables and Constants

        private const int CurrentFileVersion = 2;
        /// <summary>
        /// SetElement accepts only XML whose version attribute equals this exact string; anything
        /// else is ignored.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// The same element name is used both to write clipboard XML and to recognise it on read.
        /// </summary>
        internal const string ClipboardXmlElementName = "constructedList";
        #endregion

        // ---------------------------------------------------------------------
        #region Constructors

        public ConstructedList( string name = "" ) {
            // Parent and Script start as empty strings rather than null, so StudyVerify on a new
            // list reports that no parent list has been specified.
            Name = name;
            ListPS = new PrintSettings();
            Parent = string.Empty;
            Script = string.Empty;
        }
        #endregion

        public PrintSettings ListPS {
            get;
            set;
        }

        public string Parent {
            get;
            set;
        }
        public string Script {
            get;
            set;
        }

        // ---------------------------------------------------------------------
        #region Clone Methods

        public ConstructedList Clone() {
            // Print settings go through PrintSettings.Clone rather than plain assignment, while
            // the immutable strings are shared directly.
            return new ConstructedList {
                Name = Name,
                Parent = Parent,
                Script = Script,
                ListPS = ListPS.Clone()
            };
        }

        object ICloneable.Clone() {
            return Clone();
        }

        IQList ICloneable<IQList>.Clone() {
            return Clone();
        }
        #endregion

        /// <summary>
        /// The id is the type name, so every ConstructedList reports the same id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        public MessageEventResponse ProcessMessage( IMessageEvent messageEvent, IDictionary<string, object> dependencies ) {
            if ( messageEvent is ListNameChangedEvent listNameChangedEvent ) {
                // Names match case-insensitively, so renaming 'Brands' updates a Parent stored as
                // 'brands'. Because of the else, when both Parent and Name equal the old name only
                // Parent is renamed.
                if ( string.Compare( listNameChangedEvent.OldListName, Parent, StringComparison.OrdinalIgnoreCase ) == 0 ) {
                    Parent = listNameChangedEvent.NewListName;
                } else if ( string.Compare( listNameChangedEvent.OldListName, Name, StringComparison.OrdinalIgnoreCase ) == 0 ) {
                    Name = listNameChangedEvent.NewListName;
                }
            }
            // Always returns a default response, whether or not the event applied to this list.
            return new MessageEventResponse();
        }

        // ---------------------------------------------------------------------
        #region Load/Save Methods

        public void Load( TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies ) {
            var fileVersion = reader.ReadLineInt32();
            // An older file (version 1) needs the reader's confirmation to convert; declining
            // aborts the load with ProjectConversionCanceledException before any field is read.
            if ( fileVersion < CurrentFileVersion && ! reader.ShouldConvert.Invoke() ) {
                throw new ProjectConversionCanceledException();
            }

            Action readFile;

            // Version 1 has no print settings block, so ListPS keeps whatever it held before Load;
            // version 2 reads the settings after the script. Any other version, including a newer
            // one, throws InvalidFileVersionException.
            switch ( fileVersion ) {
                case 1: {
                        readFile = ( ) => {
                            Name = reader.ReadLine();
                            Parent = reader.ReadLine();
                            Script = reader.ReadTextBlock();
                        };
                        break;
                    }
                case 2: {
                        readFile = ( ) => {
                            Name = reader.ReadLine();
                            Parent = reader.ReadLine();
                            Script = reader.ReadTextBlock();
                            ListPS.Load( reader, projectConversion, dependencies );
                        };
                        break;
                    }
                default: {
                        throw new InvalidFileVersionException( reader.Line );
                    }
            }

            readFile();
        }

        public void Save( TextStreamWriter writer, IDictionary<string, object> dependencies ) {
            // Always writes the current version, so the field order below must match the version-2
            // reader in Load.
            writer.WriteLine( CurrentFileVersion );

            writer.WriteLine( Name );
            writer.WriteLine( Parent );
            writer.WriteTextBlock( Script );

            ListPS.Save( writer, dependencies );
        }

        public void PrepareForPreview( IDictionary<string, object> dependencies ) {
            // Do nothing to prepare for preview
        }
        #endregion

        // ---------------------------------------------------------------------
        #region List Interface Implementation

        public QListType ListType {
            get {
                return QListType.Constructed;
            }
        }

        public string Name {
            get;
            set;
        }

        public IQstItem GetQstObject( ICalvaVelManager scriptManager ) {
            // The stored script is translated to Perl with the authoring symbol table and
            // configuration on every call, and only the translated text is exported under logic.
            var convertedScript = ScriptMethods.ScriptToPerl( Script, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration );
            return new QstItemDictionary( "CList", true ) {
                { "parent", new QstString( Parent ) },
                { "logic", new QstString( convertedScript ) }
            };
        }

        public void StudyVerify( ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, IEnumerable<string> a ) {
            var listId = "List '" + Name + "' - ";
            // A blank or whitespace-only Parent is reported once and ends verification, so the
            // script is not checked until a parent is set.
            if ( string.IsNullOrWhiteSpace( Parent ) ) {
                errorQueryResults.Add( new ErrorQueryResult( ErrorQueryResultType.Error, listId + "No parent list has been specified." ) );
                return;
            } else {
                // Validate the parent list
                var parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault( Parent );
                // A parent name that resolves to no list is reported, but the script is still
                // verified below.
                if ( parentList == null ) {
                    errorQueryResults.Add( new ErrorQueryResult( ErrorQueryResultType.Error, listId + "The parent list does not exist." ) );
                }
            }

            // Validate the script
            errorQueryResults.AddRange( lighthouseProject.VerifyConstructedListLogic( Script, Name, Parent, true ) );
        }
        #endregion

        // ---------------------------------------------------------------------
        #region IClipboardXml

        public string ElementName {
            get {
                return ClipboardXmlElementName;
            }
        }

        public XElement GetElement() {
            var xmlSettings = new XElement( ClipboardXmlElementName,
                new XAttribute( "version", ClipboardXmlCurrentVersion ),
                new XElement( "name", Name ),
                new XElement( "parent", Parent ),
                new XElement( "script", Script ),
                ListPS.GetElement()
            );

            return xmlSettings;
        }

        public void SetElement( XElement xml ) {
            // Input with a different element name or version is ignored without error, leaving
            // every field unchanged.
            if ( xml.Name == ClipboardXmlElementName && xml.Attribute( "version" ).Value == ClipboardXmlCurrentVersion ) {
                Name = xml.Element( "name" ).ToPCNewLine();
                Parent = xml.Element( "parent" ).ToPCNewLine();
                Script = xml.Element( "script" ).ToPCNewLine();
                ListPS.SetElement( xml.Element( "printSettings" ) );
            }
        }
        #endregion

        // ---------------------------------------------------------------------
        #region Print Methods

        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes( PrintSurveyMethod enumMethod ) {
            // Only the text print method contributes a node; other methods yield an empty
            // sequence. The node is built lazily, when the caller enumerates.
            if ( enumMethod == PrintSurveyMethod.Text ) {
                var parent = ListPS.GetCheckTreeViewNode();
                // Need to override the name as it was tracked in listPS
                parent.Name = Name;
                yield return parent;
            }
        }

        public bool SetTreeViewNodes( IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod ) {
            var retVal = false;

            if ( enumMethod == PrintSurveyMethod.Text ) {
                // Consumes the first node of the passed list and leaves the rest for the next
                // reader, so nodes must arrive in the order GetTreeViewNodes produced them. In
                // text mode the list must not be empty.
                var nodeRoot = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt( 0 );
                if ( ListPS.SetCheckTreeViewNode( nodeRoot ) ) {
                    retVal = true;
                }
            }
            // True only in text mode, and only when ListPS.SetCheckTreeViewNode returned true.
            return retVal;
        }

        public void PrintToFile( IPrintToFile printToFile, IDictionary<string, object> dependencies, bool force, ref Hashtable dictSettings ) {
            var printLogicBlocks = true;
            // An unchecked list prints only when forced, as when another list prints it as its
            // parent.
            if ( !ListPS.Checked && !force ) {
                return;
            }

            // There are two layouts. With PS_LIST_QUESTION_VIEW present, the list prints in
            // compact label form and its parent is expanded inline afterwards. Otherwise a header
            // block with the parent name is printed, followed by the logic label.
            if ( dictSettings.Contains( Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW ) ) {
                printToFile.Label2( Modules.PrintStudyNames.HIERARCHIES_VIEW_LIST_NAME );
                printToFile.WriteLine( Name );

                printToFile.Label2( Modules.PrintStudyNames.HIERARCHIES_VIEW_TYPE );
                printToFile.WriteLine( "Constructed" );

                if ( dictSettings.Contains( Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_LIST_LOGIC ) ) {
                    printToFile.Label2( Modules.PrintStudyNames.HIERARCHIES_VIEW_LOGIC );
                    printToFile.WriteLine( "" );
                    printToFile.WriteLine( "" );
                } else {
                    // In the list-question view, the script is printed only when the list-logic
                    // setting is present.
                    printLogicBlocks = false;
                }
            } else {

                printToFile.Header3( $"{Modules.PrintStudyNames.HIERARCHIES_VIEW_LIST_NAME}: {Name}" );

                printToFile.Label2( Modules.PrintStudyNames.HIERARCHIES_VIEW_TYPE );
                printToFile.WriteLine( "Constructed" );

                printToFile.Label2( Modules.PrintStudyNames.HIERARCHIES_VIEW_PARENT_LIST );
                printToFile.WriteLine( Parent );

                printToFile.ShortSeparator();

                printToFile.Label1( Modules.PrintStudyNames.HIERARCHIES_VIEW_LOGIC );

            }

            if ( printLogicBlocks ) {
                printToFile.BRASATECScript( Script );
            }

            if ( dictSettings.Contains( Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW ) ) {
                if ( dictSettings.Contains( Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_LIST_LOGIC ) ) {
                    printToFile.WriteLine( "" );
                    printToFile.WriteLine( "" );
                }
                printToFile.Label2( Modules.PrintStudyNames.HIERARCHIES_VIEW_PARENT_LIST );

                // In this view the settings table must hold an IListManager under ListManagerKey;
                // the parent list is looked up by name through it.
                var pList = ( (IListManager) dictSettings[Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.ListManagerKey] ).GetParentListByNameOrDefault( Parent );
                if ( pList != null ) {
                    printToFile.WriteLine( pList.Name );
                    var printSurvey = (IPrintSurvey) pList;
                    // The parent is printed forced, with PS_LIST_NO_HEADER present only for the
                    // duration of that nested call.
                    dictSettings.Add( Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_NO_HEADER, null );
                    printSurvey.PrintToFile( printToFile, dependencies, true, ref dictSettings );
                    dictSettings.Remove( Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_NO_HEADER );
                } else {
                    // A parent name that resolves to no list is printed as error text.
                    printToFile.ErrorText( "Undefined" );
                    printToFile.WriteLine( "" );
                }
            }
        }
        #endregion

        // ---------------------------------------------------------------------
        #region IStudyNode

        public IEnumerable<IStudyNode> GetStudyNodeChildren() {
            // A constructed list has no child study nodes, so visitors stop here.
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor( IStudyNodeVisitor visitor ) {
            visitor.Visit( this );
        }
        #endregion
    }
}
