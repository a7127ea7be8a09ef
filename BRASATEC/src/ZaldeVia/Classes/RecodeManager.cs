using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;

using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// RecodeManager will be responible for storing all RecodeMaps as a list.
    /// RecodeManager implements IStudyNode which allows a visitor pattern to traverse the RecodeMaps.
    /// RecodeManager subclasses StorableModel to provide methods for deep copies, writing to a project files,
    /// and reading from project files.
    /// </summary>
    public class RecodeManager : Models.StorableModel<RecodeManager>, IStudyNode
    {
        /// <summary>
        /// Passed to every RecodeMap this manager creates, whether loaded or cloned.
        /// </summary>
        private readonly IEventManager _eventManager;

        /// <summary>
        /// Load accepts only this version, so a change to the format needs a reader case added for
        /// the old number.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// Contains the RecodeMaps
        /// </summary>
        public List<RecodeMap> RecodeMaps { get; set; }
        /// <summary>
        /// RecodeManager class constructor.  
        /// </summary>
        public RecodeManager(IEventManager eventManager)
        {
            _eventManager = eventManager;
            RecodeMaps = new List<RecodeMap>();
        }
        /// <summary>
        /// Searches the list of RecodeMaps to locate the specific recode map.
        /// </summary>
        /// <param name="strRecodeName">Recode Name is the recode to search for.</param>
        /// <returns>Returns the RecodeMap that contains same name as strRecodeName.  Returns null if a recode can't be found.</returns>
        public RecodeMap RecodeByName(string strRecodeName)
        {
            // Names are compared ignoring case, and the first match in list order is returned.
            return RecodeMaps.Find(delegate (RecodeMap x) { return x.Name.Equals(strRecodeName, StringComparison.OrdinalIgnoreCase); });
        }
        /// <summary>
        /// Read the Recode Manager from a project file.
        /// </summary>
        /// <param name="studyFile"> The project information</param>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            int nFileVersion = studyFile.Stream.ReadLineInt32();

            System.Action<StudyFile, IProjectConversion> loadStudyFile;
            bool prompt = true;
            // Only the current version is accepted, so the conversion prompt below is never
            // reached as things stand.
            if (CurrentVersion == nFileVersion)
            {
                loadStudyFile = ReadStudyFileCurrentVersion;
                prompt = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (prompt && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            loadStudyFile.Invoke(studyFile, projectConversion);
        }
        /// <summary>
        /// Save the Recode Manager to a project file.
        /// </summary>
        /// <param name="studyFile">The project information</param>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            // Writes the version, then the map count, then each map; ReadStudyFileCurrentVersion
            // reads them in the same order.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(RecodeMaps.Count);
            foreach (RecodeMap curRecodeMap in RecodeMaps)
            {
                curRecodeMap.Save(studyFile, new Dictionary<string, object>());
            }

        }
        /// <summary>
        /// Read a file based on the CurrentVersion.
        /// </summary>
        /// <param name="oStudyFile">Project Information</param>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // The list is replaced rather than added to, so loading into a used instance drops its
            // earlier maps.
            RecodeMaps = new List<RecodeMap>();
            // The count read here fixes how many map sections are read; a count that does not
            // match desyncs every later section.
            int nRecodeCnt = oStudyFile.Stream.ReadLineInt32();
            for (int i = 0; i < nRecodeCnt; i++)
            {
                RecodeMap recodeMap = new RecodeMap();
                recodeMap.Load(oStudyFile, projectConversion, new Dictionary<string, object>());
                RecodeMaps.Add(recodeMap);
            }
        }
        /// <summary>
        /// Returns the StudyNode children in this case the RecodeMaps.
        /// </summary>
        /// <returns>An IEnumerable of RecodeMaps.</returns>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (RecodeMap RecodeMap in RecodeMaps)
            {
                yield return (RecodeMap);
            }
        }
        /// <summary>
        /// Accepts an IStudyNodeVisitor.
        /// </summary>
        /// <param name="visitor">The visitor visit the RecodeManager.</param>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        /// <summary>
        /// Clone the RecodeManager
        /// </summary>
        /// <returns>A new instance of a RecodeManager</returns>
        public override RecodeManager Clone()
        {
            // The event manager reference is shared between clones, while every map is cloned on
            // its own.
            RecodeManager clonedObject = new RecodeManager(_eventManager);

            clonedObject.RecodeMaps = new List<RecodeMap>();
            foreach (RecodeMap recode in this.RecodeMaps)
            {
                clonedObject.RecodeMaps.Add(recode.Clone());
            }
            return clonedObject;
        }
    }
}
