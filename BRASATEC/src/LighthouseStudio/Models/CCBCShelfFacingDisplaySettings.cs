/*
 * Holds the shelf-facing layout of a choice task: a row count, per-row concept counts and two
 * colour strings. Clone gives the copy its own list. Save and Load stream the four values in a
 * fixed order after a version number, and as a study node it has no children.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Models
{
    public class CCBCShelfFacingDisplaySettings : IPersistProjectData, IStudyNode
    {
        private const int CurrentVersion = 1;

        public CCBCShelfFacingDisplaySettings()
        {
        }

        public CCBCShelfFacingDisplaySettings Clone()
        {
            // The per-row counts are copied into a new List, so the clone does not share the
            // original's list object. A null sequence here makes the List constructor throw
            // ArgumentNullException.
            return new CCBCShelfFacingDisplaySettings
            {
                NumRows = this.NumRows,
                NumberOfConceptsPerRow = new List<int>(this.NumberOfConceptsPerRow),
                FrontColor = this.FrontColor,
                TopColor = this.TopColor
            };
        }

        #region Properties

        public int NumRows { get; set; } = 1;
        /// <summary>
        /// The property is typed as IEnumerable, so Load can assign whatever ReadLineInt32Array
        /// returns and Save turns it back into an array with ToArray. NumRows is not checked
        /// against the count of entries anywhere in this class.
        /// </summary>
        public IEnumerable<int> NumberOfConceptsPerRow { get; set; } = new List<int>();
        public string FrontColor { get; set; } = string.Empty;
        public string TopColor { get; set; } = string.Empty;

        #endregion //Properties

        #region File I/O

        public void Load(StudyFile studyFile, Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            int version = studyFile.Stream.ReadLineInt32();
            // Versions other than 1 consume only the version line and keep the current values.
            if (version == 1)
            {
                NumRows = studyFile.Stream.ReadLineInt32();
                NumberOfConceptsPerRow = studyFile.Stream.ReadLineInt32Array();
                FrontColor = studyFile.Stream.ReadLine();
                TopColor = studyFile.Stream.ReadLine();
            }
            return;
        }

        public void Save(StudyFile studyFile, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            studyFile.Stream.WriteLine(1);
            studyFile.Stream.WriteLine(NumRows);
            studyFile.Stream.WriteLineInt32Array(NumberOfConceptsPerRow.ToArray());
            studyFile.Stream.WriteLine(FrontColor);
            studyFile.Stream.WriteLine(TopColor);
        }

        #endregion File I/O

        #region IStudyNode Members

        public System.Collections.Generic.IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return System.Linq.Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
