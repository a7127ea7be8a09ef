/*
 * Base class for conjoint exercises: the constructor gives each instance a type-prefixed unique id
 * and empty attribute, merged-row and settings containers. Subclasses supply the id, the attribute
 * count, message handling, preview, the analysis model and license checks. The read-only
 * simulation views are built from AttManager. Conditional price tables are read through its
 * conditional relationship manager into ConditionalPriceTable objects and cached on first access.
 * Prohibitions and alternative-specific rules are rebuilt into a new DesignConstraintInfo on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.LighthouseStudio.Classes
{
    [Obsolete]
    public abstract class ExerciseBase : IExercise, IConjointExerciseSimulationInfo, BRASATEC.Shared.MessageEvents.IMessageEventListener, ISupportSurveyPreviewMode, ILighthouseProjectReference
    {
        /// <summary>
        /// Explicit label; while it is null, ExerciseLabel falls back to Name.
        /// </summary>
        private string _exerciseLabel;

        /// <summary>
        /// Cache behind ReadOnlyConditionalPriceInfo; it stays null until the first read builds it.
        /// </summary>
        private ConditionalPriceInfo _readOnlyConditionalPriceInfo;

        public ExerciseBase(ILighthouseProject lighthouseProject, ExerciseType exerciseType)
        {
            LighthouseProject = lighthouseProject;
            MergedRowManager = new MergedRowGroupList();
            AttManager = new AttributeManager();
            AdditionalSettings = new SerializableDictionary<string, string>();
            // The id is the type's prefix, an underscore and a GUID in N format (32 hex digits, no
            // hyphens), so ids stay unique among exercises of the same type.
            ExerciseId = $"{exerciseType.ToPrefix()}_{Guid.NewGuid():N}";
            ExerciseType = exerciseType;
            // Name starts as an empty string rather than null, so ExerciseLabel yields an empty
            // string until a label or name is set.
            Name = string.Empty;
        }

        /// <summary>
        /// When this is false, CreateConditionalPriceInfo returns an empty set of tables whatever
        /// the attribute data holds.
        /// </summary>
        protected abstract bool SupportsConditionalPrice { get; }

        public AlternativeSpecificManager AlternativeSpecificManager { get; set; } = new AlternativeSpecificManager();

        /// <summary>
        /// Setting the label to null restores the fallback to Name.
        /// </summary>
        public virtual string ExerciseLabel { get => _exerciseLabel ?? Name; set => _exerciseLabel = value; }

        public ConditionalPriceInfo ConditionalPriceInfo { get; } = new ConditionalPriceInfo();

        public IPricingInfo PricingInfo { get; } = new PricingInfo();

        public IDesignConstraintInfo DesignConstraintInfo { get; } = new DesignConstraintInfo();

        public virtual BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeTable AttributeInfo { get; set; }

        public virtual bool NoneParameter { get; set; }

        /// <summary>
        /// The value is built once and then reused, because CreateConditionalPriceInfo stores its
        /// result in the cache. Changes to AttManager after the first read are therefore not
        /// reflected.
        /// </summary>
        public ConditionalPriceInfo ReadOnlyConditionalPriceInfo => _readOnlyConditionalPriceInfo ?? CreateConditionalPriceInfo();

        public IDesignConstraintInfo ReadOnlyDesignConstraintInfo
        {
            get
            {
                // A new DesignConstraintInfo is built on every read from the current rules and
                // prohibitions, unlike the cached conditional price info.
                IProhibitedCombinationInfo prohibitionInfo = GetOrCreateProhibitionInfo();
                return new DesignConstraintInfo(AlternativeSpecificManager.Rules.ToRuleInfo(), prohibitionInfo);
            }
        }

        public IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; set; }

        public IHoldoutTaskInfo HoldoutTaskInfo { get; set; }

        public abstract string Id { get; }

        public IConjointUtilityRunManager UtilityManager { get; set; }

        public IList<IConjointScenario> Scenarios { get; set; }

        public IDictionary<string, string> AdditionalSettings { get; set; }

        /// <summary>
        /// Unique Id. Currently a GUID prepended with a prefix indicating the type of exercise
        /// </summary>
        public string ExerciseId { get; set; }

        /// <summary>
        /// The key the attribute editors send with their messages: the exercise id.
        /// </summary>
        public string ExerciseKey => ExerciseId;

        public ExerciseType ExerciseType { get; }

        public string Name { get; set; }

        public abstract int AttributeCount { get; }

        public virtual AttributeManager AttManager { get; set; }

        public abstract BRASATEC.Shared.MessageEvents.MessageEventResponse ProcessMessage(BRASATEC.Shared.MessageEvents.IMessageEvent messageEvent, IDictionary<string, object> dependencies);
        public abstract void PrepareForPreview(IDictionary<string, object> dependencies);
        public abstract IConjointAnalysisModel CreateAnalysisModel();
        public abstract bool IsLicenseExceeded(out string strError);
        public abstract bool VerifyForAnalysis(AnalysisType analysisType, IConjointAnalysisModel oExerciseAna, ref string strError);

        /// <summary>
        /// Produces an ordered list rather than a dictionary. Each attribute in AttManager order
        /// gives one pair: its internal label or display text, and its level labels in level order,
        /// each passed through ReplaceBlankLevelText. Duplicate attribute names stay as separate
        /// pairs.
        /// </summary>
        public void GetNewLabelsDictionary(out List<KeyValuePair<string, List<string>>> dictAttLabels)
        {
            var oAttMgr = AttManager;
            dictAttLabels = new List<KeyValuePair<string, List<string>>>();
            foreach (var attribute in oAttMgr)
            {
                var strAttributeName = attribute.GetInternalLabelOrDisplayText();
                List<string>
                    levels = [];
                for (var lvl = 0; lvl < attribute.Count; ++lvl)
                {
                    levels.Add(attribute[lvl].GetInternalLabelOrDisplayText().ReplaceBlankLevelText());
                }
                dictAttLabels.Add(new KeyValuePair<string, List<string>>(strAttributeName, levels));
            }
        }

        public BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeTable GetAttributeTable()
        {
            return AttributeManagerExtensions.ToAttributeTable(AttManager);
        }

        public MergedRowGroupList MergedRowManager { get; set; }

        public virtual bool IsAltSpecOrPartialProfileAttribute(int attributeIndex) => false;

        public ILighthouseProject LighthouseProject { get; private set; }

        public virtual void UpdateProjectReference(ILighthouseProject lighthouseProject)
        {
            LighthouseProject = lighthouseProject;
        }

        private ConditionalPriceInfo CreateConditionalPriceInfo()
        {
            ConditionalPriceInfo result = new ConditionalPriceInfo();
            // The cache is filled before any tables are added, so it is in place even when the
            // early return below is taken.
            _readOnlyConditionalPriceInfo = result;

            // An empty result comes back when the subclass doesn't support conditional pricing or
            // no conditional price relationship exists.
            if ( !SupportsConditionalPrice || !AttManager.CondRelManager.HasConditionalPrice )
                return result;

            foreach ( BRASATEC.ZaldeVia.Classes.ConditionalPrice priceTable in AttManager.CondRelManager.GetConditionalPriceRelationships() )
            {
                // cep returns one level-index row per price cell and fills lstLabels with the
                // matching price texts in the same order, so row k pairs with lstLabels[k] and
                // with the k-th numeric value.
                int[][] participatingLevelIndices = cep( priceTable, out List<string> lstLabels, AttManager.GetLevelCounts() );
                ConditionalPriceTable table = new ConditionalPriceTable(priceTable.PriceAttribute,
                    GetParticipatingConditionalPriceAttributeInidices(priceTable),
                    participatingLevelIndices,
                    lstLabels.ToArray(),
                    GetDisplayTextAsNumericValueOrDefault(lstLabels));
                result.Add(table.ReorderAttributes());
            }
            return result;
        }

        private double[] GetDisplayTextAsNumericValueOrDefault(List<string> lstLabels)
        {
            return lstLabels.Select(TryParseDecimal).ToArray();
        }

        /// <summary>
        /// Strips $, €, £ and ¥, parses with the current culture, then round-trips through the N
        /// format, which rounds to the culture's default decimals. Under en-US, "$1,234.567" parses
        /// as 1234.567, formats as "1,234.57" and returns 1234.57. Unparsable text returns
        /// double.Epsilon.
        /// </summary>
        double TryParseDecimal(string val)
        {
            //remove currency symbols
            val = val.Replace("$", "").Replace("€", "").Replace("£", "").Replace("¥", "");

            //try parsing using windows locale-aware system default
            if (decimal.TryParse(val, out decimal d))
                return double.Parse(d.ToString("N"));

            return double.Epsilon;
        }

        /// <summary>
        /// Maps each of the table's attribute slots, in slot order, to its attribute index in the
        /// exercise.
        /// </summary>
        private int[] GetParticipatingConditionalPriceAttributeInidices(ConditionalPrice priceTable)
        {
            List<int> participatingIndices = [];
            for ( int j = 0; j < priceTable.AttributeCount; ++j )
            {
                participatingIndices.Add(priceTable.GetAttributeIndex(j));
            }
            return participatingIndices.ToArray();
        }


        /// <summary>
        /// Builds a new ProhibitedCombinationInfo on each call, with one ProhibitedCombination per
        /// prohibition in ProhibitionManager order.
        /// </summary>
        private IProhibitedCombinationInfo GetOrCreateProhibitionInfo()
        {
            ProhibitedCombinationInfo result = new ProhibitedCombinationInfo();
            for (int i = 0; i < AttManager.ProhibitionManager.Count; i++)
            {
                Prohibition prohibition = AttManager.ProhibitionManager[i];
                int conceptCount = prohibition.ConceptCount;
                // Each prohibition stores its pairs flat: ConceptCount groups of AttributeCount
                // pairs, read in sequence through prohibitionIndex. With 2 concepts and 2
                // attributes, pairs 0 and 1 fill concept 0 and pairs 2 and 3 fill concept 1.
                int relationshipCount = prohibition.AttributeCount;
                var relationship = new ProhibitedCombination { Concepts = new ProhibitedCombination.AttributeLevelPair[conceptCount][] };
                int index = 0;
                int prohibitionIndex = 0;
                for (; index < conceptCount; index++)
                {
                    List<ProhibitedCombination.AttributeLevelPair> response = [];
                    for (int responseIndex = 0; responseIndex < relationshipCount; responseIndex++)
                    {
                        response.Add(new ProhibitedCombination.AttributeLevelPair
                        {
                            Attribute = prohibition[prohibitionIndex].Item1 + 1,
                            Level = prohibition[prohibitionIndex].Item2 == -1 ? -1 : prohibition[prohibitionIndex].Item2 + 1
                        });
                        prohibitionIndex++;
                    }
                    relationship.Concepts[index] = response.ToArray();
                }
                result.Add(relationship);
            }
            return result;
        }

        /// <summary>
        /// Walks the price table's text iterator, initialized with the exercise's level counts, and
        /// collects each cell's raw level indices and its price text into parallel lists. The
        /// returned rows and lstLabels therefore share length and order. An iterator that yields
        /// nothing gives an empty array and an empty list.
        /// </summary>
        internal static int[][] cep( ConditionalPrice priceTable, out List<string> lstLabels, IList<int> lstLevelCounts)
        {
            List<List<int>> listLevelIndices = [];
            lstLabels = [];
            priceTable.InitializeTextIterator(lstLevelCounts);
            string priceText = null;
            IntegerTuple levelIndices = null;
            while (priceTable.GetNextText(ref levelIndices, ref priceText))
            {
                List<int> response = [];
                bool ok = true;
                for (int index = 0; ok && index < levelIndices.Count; index++)
                {
                    int indexValue = levelIndices[index];
                    response.Add(indexValue); //raw index
                }
                if (ok)
                {
                    listLevelIndices.Add(response);
                    lstLabels.Add(priceText);
                }
            }
            return listLevelIndices.Select(v => v.ToArray()).ToArray();
        }
    }
}
