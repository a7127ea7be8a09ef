/*
 * Describes one group of attribute rows merged into a single row: which attributes are merged,
 * which attribute position the merged row replaces, a scripted label and how multiple items are
 * formatted. GetQstObject turns the group into a relationship dictionary for QST output, and Clone
 * makes an independent copy. Save and Load write and read the fields as version 1 in one fixed
 * order that both methods must share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using global::LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MergedRowGroup : ICloneable<MergedRowGroup>, IPersistProjectData
    {
        private const int CurrentFileVersion = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="MergedRowGroup"/> class.
        /// </summary>
        public MergedRowGroup()
        {
            // Defaults are empty strings, no attributes, destination -1 and line-break style; a
            // destination of -1 is written to QST as replace_att 0.
            MergedRowLabel = "";
            AttributesInvolved = new List<int>();
            MultipleStartText = "";
            MultipleItemSeparator = "";
            MultipleEndText = "";
            MergedDestination = -1;
            MultipleItemStyle = BRASATEC.ZaldeVia.Modules.MergedRowsMultipleItemStyle.LineBreak;
        }

        /// <summary>
        /// Get or sets the AttributesInvolved.
        /// </summary>
        public List<int> AttributesInvolved { get; set; }

        /// <summary>
        /// Gets or sets the MergedRowLabel (scripted).
        /// </summary>
        public string MergedRowLabel { get; set; }

        /// <summary>
        /// Gets or sets the MultipleStartText.
        /// </summary>
        public string MultipleStartText { get; set; }

        /// <summary>
        /// Gets or sets the MultipleItemSeparator
        /// </summary>
        public string MultipleItemSeparator { get; set; }

        /// <summary>
        /// Gets or sets the MultipleEndText
        /// </summary>
        public string MultipleEndText { get; set; }

        /// <summary>
        /// Gets or sets the MergedDestination.
        /// </summary>
        public int MergedDestination { get; set; }

        /// <summary>
        /// Gets or sets the MultipleItemStyle.
        /// </summary>
        public MergedRowsMultipleItemStyle MultipleItemStyle { get; set; }

        /// <summary>
        /// Builds the relationship dictionary, writing each index one higher than it is stored:
        /// AttributesInvolved [0, 2] with MergedDestination 1 gives attributes [1, 3] and
        /// replace_att 2. The label is converted from embedded script to embedded Perl using the
        /// script manager's authoring symbol table and configuration.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            // e.g. relationship: key=value
            //                            attributes: array
            //                            replace_att: integer
            //                            label: string
            //                            format: string
            var qstQuestion = new QstItemDictionary("relationship", true);
            var mergedAttributes = new QstItemList();
            foreach (var attr in AttributesInvolved)
            {
                mergedAttributes.Add(new QstInteger(attr + 1));
            }
            qstQuestion.Add("attributes", mergedAttributes);
            qstQuestion.Add("replace_att", new QstInteger(MergedDestination + 1));
            qstQuestion.Add("label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(MergedRowLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            // The format key is written only for styles other than line break, taking the style's
            // description text.
            if (MultipleItemStyle != MergedRowsMultipleItemStyle.LineBreak)
            {
                qstQuestion.Add("format", new QstString(MultipleItemStyle.ToDescription()));
            }
            return qstQuestion;
        }

        /// <summary>
        /// Copies this object.
        /// </summary>
        /// <returns>A copied object.</returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        public MergedRowGroup Clone()
        {
            // AttributesInvolved is copied into a new list so edits to the clone do not change
            // this group; the remaining fields are strings, an int and an enum.
            return new MergedRowGroup
            {
                MergedRowLabel = MergedRowLabel,
                AttributesInvolved = new List<int>(AttributesInvolved),
                MergedDestination = MergedDestination,
                MultipleEndText = MultipleEndText,
                MultipleItemSeparator = MultipleItemSeparator,
                MultipleStartText = MultipleStartText,
                MultipleItemStyle = MultipleItemStyle
            };
        }

        #region IProjectData Members

        /// <summary>
        /// Loads merged row data from the specified TextStreamReader.
        /// </summary>
        /// <param name="reader">The TextStreamReader from which to read data.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Older file versions need the reader to agree to convert; otherwise loading is
            // cancelled before any field is touched.
            var fileVersion = reader.ReadLineInt32();
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // The field reads are deferred into an action chosen by version, so an unknown version
            // throws InvalidFileVersionException with the reader's line before any property
            // changes.
            Action action;
            switch (fileVersion)
            {
                case 1:
                    action = () =>
                    {
                        // Fields are read in exactly the order Save writes them: label, attribute
                        // array, start text, separator, end text, destination, then style.
                        MergedRowLabel = reader.ReadTextBlock();

                        int[] att = reader.ReadLineInt32Array();
                        AttributesInvolved = new List<int>(att);

                        MultipleStartText = reader.ReadTextBlock();

                        MultipleItemSeparator = reader.ReadTextBlock();

                        MultipleEndText = reader.ReadTextBlock();

                        MergedDestination = reader.ReadLineInt32();

                        // Style is read as an integer: 0 is LineBreak, 1 is Bullets, and any other
                        // number becomes Numbered.
                        MultipleItemStyle = reader.ReadLineInt32() switch
                        {
                            0 => MergedRowsMultipleItemStyle.LineBreak,
                            1 => MergedRowsMultipleItemStyle.Bullets,
                            _ => MergedRowsMultipleItemStyle.Numbered,
                        };
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
            action();
        }

        /// <summary>
        /// Save the data to TextStreamWriter
        /// </summary>
        /// <param name="writer">The TextStreamWriter in use.</param>
        /// <param name="dependencies">The dependency dictionary for variable saving.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // save version
            writer.WriteLine(CurrentFileVersion);
            writer.WriteTextBlock(MergedRowLabel);
            writer.WriteLineInt32Array(AttributesInvolved.ToArray());
            writer.WriteTextBlock(MultipleStartText);
            writer.WriteTextBlock(MultipleItemSeparator);
            writer.WriteTextBlock(MultipleEndText);
            writer.WriteLine(MergedDestination);
            // The style is written as its enum's integer value, which Load maps back with the 0
            // and 1 cases above.
            writer.WriteLine((int)MultipleItemStyle);
        }
        #endregion
    }
}
