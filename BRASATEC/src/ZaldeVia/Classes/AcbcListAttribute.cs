/*
 * Holds the settings of one list-type attribute: its attribute type, level list name and
 * missing-level text. It can copy them, sits as a leaf in the study-node tree, and reads and
 * writes itself through the project text stream. Load reads a version number first and then picks
 * the layout to parse. Save always writes the version 3 layout, which is the version followed by
 * the missing-level text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes {
    public class AcbcListAttribute : ICloneable<AcbcListAttribute>, IAcbcAttribute, IStudyNode, IPersistProjectData {
        /// <summary>
        /// Save writes this number first, and Load matches it in its first case.
        /// </summary>
        private const int CurrentFileVersion = 3;


        /// <summary>
        /// A new instance starts with empty strings rather than null, and with an empty map for the
        /// version 2 data.
        /// </summary>
        public AcbcListAttribute() {
            MissingLevelText = string.Empty;
            LevelListName = string.Empty;
            AltSpecDesigns = new SortedDictionary<int, SortedSet<int>>(); // for .brasatec conversion only
        }

        public string MissingLevelText { get; set; }

        [Obsolete("Only used for .brasatec conversions.")]
        public SortedDictionary<int, SortedSet<int>> AltSpecDesigns { get; set; } // For .brasatec conversions only


        #region Implementation of ICloneable<AcbcListAttribute>

        /// <summary>
        /// Forwards to the typed Clone, so both clone paths give the same copy.
        /// </summary>
        object System.ICloneable.Clone() {
            return Clone();
        }

        /// <summary>
        /// Copies only the three settings; the copy's AltSpecDesigns is the new empty map set by
        /// the constructor.
        /// </summary>
        public virtual AcbcListAttribute Clone() {
            return new AcbcListAttribute {
                AttributeType = AttributeType,
                LevelListName = LevelListName,
                MissingLevelText = MissingLevelText
            };
        }

        #endregion

        #region Implementation of IStudyNode

        /// <summary>
        /// A list attribute has no child nodes, so tree walks stop here.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren() {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor) {
            visitor.Visit(this);
        }

        #endregion

        #region Implementation of IPersistProjectData

        public virtual void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies) {
            int nFileVersion = reader.ReadLineInt32();
            // Layouts older than 3 are parsed only when the reader agrees to convert; otherwise
            // loading is cancelled.
            if (nFileVersion < 3 && !reader.ShouldConvert()) throw new ProjectConversionCanceledException();

            switch (nFileVersion) {
                case CurrentFileVersion:
                    readVersion3();

                    void readVersion3() {
                        MissingLevelText = reader.ReadTextBlock();
                    }

                    break;
                // Version 2 layout: text block, entry count, then per entry an attribute index,
                // one integer that is read and discarded, and an array of level indices.
                case 2:
                    readVersion2();
                    void readVersion2() {
                        MissingLevelText = reader.ReadTextBlock();

                        // Read DesignLevels
                        AltSpecDesigns.Clear();
                        int nCount = reader.ReadLineInt32();
                        for (int n = 0; n < nCount; ++n) {
                            int nAttributeIndex = reader.ReadLineInt32();
                            reader.ReadLineInt32();
                            int[] arrLevels = reader.ReadLineInt32Array();

                            // Repeated level indices collapse into one entry in the sorted set.
                            var oDesignLevels = new SortedSet<int>();
                            foreach (int nAttributeLevelIndex in arrLevels)
                                oDesignLevels.Add(nAttributeLevelIndex);
                            // SortedDictionary.Add throws if the same attribute index appears
                            // twice.
                            AltSpecDesigns.Add(nAttributeIndex, oDesignLevels);
                        }
                    }

                    break;
                case 1:
                    readVersion1();

                    // Version 1 holds nothing after the version number.
                    void readVersion1() {
                        // Obsolete
                    }

                    break;
                default:
                    // Any other version, including ones above 3, fails with the current reader
                    // line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public virtual void Save(TextStreamWriter writer, IDictionary<string, object> dependencies) {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteTextBlock(MissingLevelText);
        }

        #endregion

        public virtual AcbcAttributeType AttributeType { get; set; }

        public string LevelListName { get; set; }

        #region Implementation of IAcbcAttribute

        IAcbcAttribute IAcbcAttribute.Clone() {
            return Clone();
        }

        #endregion
    }
}
