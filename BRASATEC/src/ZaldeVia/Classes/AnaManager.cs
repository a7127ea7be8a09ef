/*
 * Holds an ordered, growable list of per-exercise analysis objects for one analysis type, and
 * reads and writes that list to a study file stream. Save writes the format version, the count and
 * then each entry. Load checks the version and hands off to ReadStudyFileCurrentVersion, which
 * reads the count and builds each entry through FactoryExerciseAna before letting it load itself.
 * The backing array always has at least one slot: Count tracks how many slots are in use, and
 * Insert and Remove resize the array so its length equals Count whenever Count is above zero.
 */
using System;


using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    [Obsolete("Only used for conversions")]
    public class AnaManager
    {
        /// <summary>
        /// Format version that Save writes first; Load accepts only a stream whose first line
        /// equals this value and throws on any other.
        /// </summary>
        private const int m_lCurrentVersion = 1;
        
        public EAnalysisType.Enum AnalysisType { get; set; }
        public int Count { get; private set; }
        /// <summary>
        /// Only the first Count slots are live; when the list is empty the array is a single null
        /// slot rather than a zero-length array.
        /// </summary>
        private IExerciseAna[] m_aoExerciseAnas;
        
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        /// <summary>
        /// Within this class, _symbolTable and _configuration are only handed on to the constructor
        /// of clones.
        /// </summary>
        private readonly WritePerlSymbolTable _symbolTable;
        private readonly ICalvaVelConfiguration _configuration;
        private readonly DataManager _dataManager;
        private readonly IEventManager _eventManager;

        /**
         * Load / Save 
         */

        public void Load(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // The version must be read first because Save writes it before the count and entries.
            int version = oStudyFile.Stream.ReadLineInt32();

            Action<StudyFile, IProjectConversion> doReadFor = null;
            bool bShouldConvert = true;

            if (version == m_lCurrentVersion)
            {
                bShouldConvert = false;
                doReadFor = ReadStudyFileCurrentVersion;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", oStudyFile.Stream.Line));
            }

            if (bShouldConvert && !oStudyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            if (doReadFor != null)
            {
                doReadFor(oStudyFile, projectConversion);
            }
        }

        public void Save(StudyFile oStudyFile)
        {
            // The order written here (version, count, entries) is the order Load and
            // ReadStudyFileCurrentVersion read back, so both sides must change together.
            oStudyFile.Stream.WriteLine(m_lCurrentVersion);

            oStudyFile.Stream.WriteLine(Count);
            for (int i = 0; i <= Count - 1; i++)
            {
                m_aoExerciseAnas[i].Save(oStudyFile, null);
            }
        }


        /**
         * Conversion
         */

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // A count of zero or less reads no entries and leaves a one-slot array.
            Count = oStudyFile.Stream.ReadLineInt32();
            if (Count > 0)
            {
                m_aoExerciseAnas = new IExerciseAna[Count];
            }
            else
            {
                m_aoExerciseAnas = new IExerciseAna[1];
            }

            for (int i = 0; i <= Count - 1; i++)
            {
                // The factory picks the concrete class from AnalysisType, so AnalysisType must be
                // set before Load; for UNDEFINED, or any type without a case, it returns null and
                // the Load call on the next line cannot run.
                m_aoExerciseAnas[i] = FactoryExerciseAna();
                m_aoExerciseAnas[i].Load(oStudyFile, projectConversion, null);
            }
        }
  
        /**
         * Analysis Manager logic
         */

        

        public IExerciseAna GetExerciseAna(int lIndex)
        {
            // The index is not checked against Count: on an empty manager index 0 returns the
            // spare null slot, and an index past the array length throws IndexOutOfRangeException.
            return m_aoExerciseAnas[lIndex];
        }
        public void SetExerciseAna(int lIndex, IExerciseAna value)
        {
            m_aoExerciseAnas[lIndex] = value;
        }

        public void Add(IExerciseAna oExercise)
        {
            // Appending is an Insert at the current Count, the index just past the last entry.
            Insert(oExercise, Count);
        }

        public AnaManager Clone()
        {
            // The clone shares the same service objects; only the entries are copied, each through
            // its own Clone.
            AnaManager result = new AnaManager(_dialogService, _licenseManager, _symbolTable, _configuration, _dataManager, _eventManager);
            result.AnalysisType = this.AnalysisType;
            for (int i = 0; i <= Count - 1; i++)
            {
                result.Add((IExerciseAna)m_aoExerciseAnas[i].Clone());
            }
            return result;
        }

        /// <summary>
        /// Returns the first entry whose ExerciseId matches, or null when none does.
        /// </summary>
        public IExerciseAna ExerciseAnaById(int lId)
        {
            IExerciseAna result = null;
            for (int i = 0; i <= Count - 1; i++)
            {
                if (m_aoExerciseAnas[i].ExerciseId == lId)
                {
                    return m_aoExerciseAnas[i];
                }
            }
            return result;
        }

        public void Insert(IExerciseAna oExerciseAna, int lIndex)
        {
            // lIndex may range from 0 to the old Count. The array grows by one first, then entries
            // from lIndex onward shift up one place. Example: [A,B] with Insert(X,1) grows to
            // [A,B,null], copies B into slot 2, then stores X at slot 1, giving [A,X,B].
            Count = Count + 1;
            Array.Resize(ref m_aoExerciseAnas, Count);
            for (int i = Count - 1; i >= lIndex + 1; i--)
            {
                m_aoExerciseAnas[i] = m_aoExerciseAnas[i - 1];
            }
            m_aoExerciseAnas[lIndex] = oExerciseAna;
        }

        public void Remove(int lIndex)
        {
            // Entries after lIndex move down one, overwriting lIndex. Example: [A,X,B] with
            // Remove(1) becomes [A,B,B], and the resize to Count 2 drops the trailing copy,
            // leaving [A,B]. When the last entry goes, a fresh one-slot array replaces the old
            // one.
            for (int i = lIndex; i <= Count - 2; i++)
            {
                m_aoExerciseAnas[i] = m_aoExerciseAnas[i + 1];
            }
            Count = Count - 1;
            if (Count > 0)
            {
                Array.Resize(ref m_aoExerciseAnas, Count);
            }
            else
            {
                m_aoExerciseAnas = new IExerciseAna[1];
            }
        }

        /// <summary>
        /// Only the first matching entry is removed; with no match the list is unchanged.
        /// </summary>
        public void RemoveById(int lId)
        {
            for (int i = 0; i <= Count - 1; i++)
            {
                if (m_aoExerciseAnas[i].ExerciseId == lId)
                {
                    Remove(i);
                    return;
                }
            }
        }

        public void RemoveAll()
        {
            Count = 0;
            m_aoExerciseAnas = new IExerciseAna[1];
        }

        /// <summary>
        /// Replaces the first entry with a matching ExerciseId in place, keeping its position; with
        /// no match the new entry is appended at the end.
        /// </summary>
        public void SetExerciseAnaById(int lId, IExerciseAna oExerciseAna)
        {
            for (int i = 0; i <= Count - 1; i++)
            {
                if (m_aoExerciseAnas[i].ExerciseId == lId)
                {
                    m_aoExerciseAnas[i] = oExerciseAna;
                    return;
                }
            }
            Add(oExerciseAna);
        }

        /// <summary>
        /// Each supported analysis type maps to one concrete class, and every class is built with
        /// the same dialog, license, event and data services.
        /// </summary>
        private IExerciseAna FactoryExerciseAna()
        {
            IExerciseAna result = null;
            switch (AnalysisType)
            {
                case EAnalysisType.Enum.MAXDIFF:
                    result = new MaxDiffExerciseAna(_dialogService, _licenseManager, _eventManager, _dataManager);
                    break;
                case EAnalysisType.Enum.ACBC:
                    result = new AcbcExerciseAna(_dialogService, _licenseManager, _eventManager, _dataManager);
                    break;
                case EAnalysisType.Enum.ACA:
                    result = new AcaExerciseAna(_dialogService, _licenseManager, _eventManager, _dataManager);
                    break;
                case EAnalysisType.Enum.CVA:
                    result = new CvaExerciseAna(_dialogService, _licenseManager, _eventManager, _dataManager);
                    break;
                case EAnalysisType.Enum.CBC:
                    result = new CbcExerciseAna(_dialogService, _licenseManager, _eventManager, _dataManager);
                    break;
            }
            return result;
        }

        public AnaManager(IDialogService dialogService, ILicenseManager licenseManager, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, IEventManager eventManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _dataManager = dataManager;
            _eventManager = eventManager;

            // A new manager starts with the UNDEFINED type and an empty list held in a single null
            // slot.
            this.AnalysisType = EAnalysisType.Enum.UNDEFINED;
            this.Count = 0;
            m_aoExerciseAnas = new IExerciseAna[1];
        }

        ~AnaManager()
        {
            RemoveAll();
        }
    }
}
