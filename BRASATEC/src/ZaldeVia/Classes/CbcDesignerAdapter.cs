/*
 * Collects CBC design settings and prohibitions through setter calls, then builds a legacy
 * designer from them and keeps the generated conjoint design so callers can read it one version at
 * a time. Callers set parameters and add prohibitions first, then call CreateDesign. CreateDesign
 * copies the accumulated prohibition lists into the settings at that moment, so prohibitions added
 * afterwards take effect only on a later CreateDesign. The version getters need a design, which
 * only CreateDesign or UnitTestsOnly_AssignDesign assigns. A version can be read as a flat int
 * array, as the stored object itself, or as a copy with every level raised by one.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Design.Cbc.Designer.Legacy;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Shared.Progress.Abstractions;
using System.Collections.Generic;
using ProgressUpdate = BRASATEC.Shared.Progress.Abstractions.ProgressUpdate;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcDesignerAdapter : IProvideCbcVersion
    {
        /// <summary>
        /// Compared against the designer's EstimateDesignTime result, in whatever unit that method
        /// returns; only estimates strictly above it prompt the user.
        /// </summary>
        const double EstimatedTimeThreshold = 3600;
        public int DesignerVersion { get { return 7; } }
        private readonly IAttributeTable _attributeTable;
        private readonly CbcLegacyDesignGenerationSettings _settings = new CbcLegacyDesignGenerationSettings();
        /// <summary>
        /// These lists grow across calls and are never cleared here, so every prohibition added so
        /// far is included in each CreateDesign.
        /// </summary>
        private readonly List<CbcLegacyProhibition> _prohibitions = new List<CbcLegacyProhibition>();
        private readonly List<CbcLegacyGroupProhibition> _groupProhibitions = new List<CbcLegacyGroupProhibition>();
        /// <summary>
        /// Stays null until CreateDesign completes or a test assigns a design.
        /// </summary>
        private ConjointDesign _design;

        public CbcDesignerAdapter(IAttributeTable attributeTable)
        {
            _attributeTable = attributeTable;
        }

        public void SetDesignParameters(int designSeed, int numberOfVersions, int numTasks, int numConceptsPerTask, CbcDesignType designMethod, CbcDesignGenerationMethod enumGenMethod)
        {
            _settings.RandomSeed = designSeed;
            _settings.VersionCount = numberOfVersions;
            _settings.TaskCount = numTasks;
            _settings.ConceptsPerTask = numConceptsPerTask;
            _settings.DesignType = designMethod;
            _settings.GenerationMethod = enumGenMethod;
        }

        public void SetPartialProfileParameters(int startAttrib, int endAttrib, int attribsPerConcept)
        {
            _settings.PartialProfileStartAttribute = startAttrib;
            _settings.PartialProfileEndAttribute = endAttrib;
            _settings.PartialProfileAttributesPerConcept = attribsPerConcept;
        }

        public void SetNoOverlapAttribute(int attrib)
        {
            _settings.NoOverlapAttribute = attrib;
        }

        /// <summary>
        /// The array is read as alternating attribute and level entries, so {1,2,3,1} yields the
        /// pairs (1,2) and (3,1). numAtts and numConcepts are passed unchanged to SetData.
        /// </summary>
        public void AddProhibition(int numAtts, int numConcepts, ref int[] prohibitionPairs)
        {
            var prohibition = new CbcLegacyProhibition();

            var pairs = new List<BRASATEC.Design.Cbc.Designer.Legacy.AttributeLevelPair>();
            for (var i = 0; i < prohibitionPairs.Length; i += 2)
            {
                pairs.Add(new BRASATEC.Design.Cbc.Designer.Legacy.AttributeLevelPair
                {
                    Attribute = prohibitionPairs[i],
                    Level = prohibitionPairs[i + 1]
                });
            }

            prohibition.SetData(numAtts, numConcepts, pairs);
            _prohibitions.Add(prohibition);
        }

        /// <summary>
        /// Each tuple becomes one pair, and the whole set is stored as a single group prohibition
        /// together with the minAllowed and maxAllowed bounds.
        /// </summary>
        public void AddNullLevelProhibitions(int minAllowed, int maxAllowed, IEnumerable<(int attributeNumber, int levelNumber)> attributeNullLevelPairs)
        {
            var pairs = new List<BRASATEC.Design.Cbc.Designer.Legacy.AttributeLevelPair>();
            foreach (var (attributeNumber, levelNumber) in attributeNullLevelPairs)
            {
                pairs.Add(new BRASATEC.Design.Cbc.Designer.Legacy.AttributeLevelPair
                {
                    Attribute = attributeNumber,
                    Level = levelNumber
                });
            }
            _groupProhibitions.Add(new CbcLegacyGroupProhibition(minAllowed, maxAllowed, pairs));
        }

        public void CreateDesign(System.IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            // Arrays are snapshots of the lists taken at this call, so later additions to the
            // lists do not reach these settings until the next CreateDesign.
            _settings.Prohibitions = _prohibitions.ToArray();
            _settings.GroupProhibitions = _groupProhibitions.ToArray();

            var designer = new CbcLegacyDesigner(_attributeTable, _settings);
            var estimatedTime = designer.EstimateDesignTime();
            if (estimatedTime > EstimatedTimeThreshold)
            {
                const string message = "This problem may take a long time to complete. Using another method to generate tasks such as the Shortcut method or reducing the number of questionnaire versions may decrease the computation time. Would you like to continue?";
                var response = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "CBC Design", UserInteractionOption.YesNo, UserInteractionIcon.Question);
                // Only an explicit No cancels, by throwing OperationCanceledException before any
                // generation; any other response continues.
                if (response == UserInteractionResult.No)
                {
                    throw new System.OperationCanceledException();
                }
            }

            _design = designer.CreateDesign(progress, cancellationToken);
        }

        /// <summary>
        /// Returns the live list rather than a copy, so caller changes affect the next
        /// CreateDesign; the same holds for ReadProhibitions and ReadSettings.
        /// </summary>
        public List<CbcLegacyGroupProhibition> ReadGroupProhibitions()
        {
            return _groupProhibitions;
        }

        public List<CbcLegacyProhibition> ReadProhibitions()
        {
            return _prohibitions;
        }

        public CbcLegacyDesignGenerationSettings ReadSettings()
        {
            return _settings;
        }

        public void UnitTestsOnly_AssignDesign(ConjointDesign cd)
        {
            this._design = cd;
        }

        public void GetVersion(int index, out int[] version)
        {
            var designVersion = _design[index];
            // Size uses the first task's concept and attribute counts for every task, so 8 tasks
            // with 3 concepts and 5 attributes give 120 entries.
            version = new int[designVersion.TaskCount * designVersion[0].ConceptCount * designVersion[0].AttributeCount];

            // index2 advances across all three loops, so the entry for task t, concept c and
            // attribute a lands at (t*C + c)*A + a.
            for (int t = 0, index2 = 0; t < designVersion.TaskCount; t++)
            {
                for (var c = 0; c < designVersion[t].ConceptCount; c++)
                {
                    for (var a = 0; a < designVersion[t].AttributeCount; a++, index2++)
                    {
                        // Levels are copied as stored, without the +1 applied by GetVersion(int).
                        version[index2] = System.Convert.ToInt32(designVersion[t][c][a]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the stored version itself, so any edit the caller makes changes the held design.
        /// </summary>
        public ConjointDesignVersion GetVersionNoChanges(int index)
        {
            return _design[index];
        }

        public ConjointDesignVersion GetVersion(int index)
        {
            var designVersion = _design[index];

            var clonedDesignVersion = new ConjointDesignVersion()
            {
                Version = index,
            };

            //Task
            for (var i = 0; i < designVersion.Count; i++)
            {
                var task = designVersion[i];
                // Each copied task is sized from its source task's own concept and attribute
                // counts.
                var clonedTask = new ConjointTask(task.ConceptCount, task.AttributeCount);

                //Concept
                for (var conceptIndex = 0; conceptIndex < task.ConceptCount; conceptIndex++)
                {
                    //Attribute
                    for (var attributeIndex = 0; attributeIndex < task.AttributeCount; attributeIndex++)
                    {
                        // Every level is raised by one, so a stored 0 becomes 1 and a stored 2
                        // becomes 3; the source design is left unchanged.
                        clonedTask[conceptIndex][attributeIndex] = task[conceptIndex][attributeIndex] + 1;
                    }
                }
                clonedDesignVersion.Add(clonedTask);
            }

            return clonedDesignVersion;
        }
    }
}
