namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using BRASATEC.Data.Cva.Abstractions;
    using BRASATEC.Data.Conjoint.Attributes.Abstractions;
    using BRASATEC.Data.Conjoint.Design;
    using Shared.OperationResult;
    using BRASATEC.Design.Cva.Designer.Legacy;

    /// <summary>
    /// Adapter class to create a CVA design/task for preview ONLY.
    /// </summary>
    public class CvaPreviewDesignerAdapter
    {
        private readonly List<CvaLegacyProhibition> _prohibitions = new();
        private readonly List<CvaLegacyGroupProhibition> _groupProhibitions = new();
        private readonly IAttributeTable _attributeTable;

        public CvaPreviewDesignerAdapter(IAttributeTable attributeTable)
        {
            _attributeTable = attributeTable;
        }

        /// <summary>
        /// Add a prohibition for the design.
        /// </summary>
        public void AddProhibition(int numAtts, int numConcepts, int[] prohibitionPairs)
        {
            // the Attribute classes assume that counting starts at 1, so we need to adjust the indexes
            var aLevelPairs = new List<BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair>();
            // Pairs are read as consecutive (attribute, level) entries. An odd-length array makes
            // the last step read past the end and throw. Zero-based input becomes one-based, e.g.
            // {0, 2} becomes attribute 1, level 3.
            for (var i = 0; i < prohibitionPairs.Length; i += 2)
            {
                aLevelPairs.Add(new BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair { Attribute = prohibitionPairs[i] + 1, Level = prohibitionPairs[i + 1] + 1 });
            }

            // Each call adds another prohibition; duplicates are not merged, and the list lives as
            // long as the adapter.
            _prohibitions.Add(new CvaLegacyProhibition(numAtts, numConcepts, aLevelPairs));
        }

        /// <summary>
        /// Add a null level prohibition group.
        /// </summary>
        public void AddNullLevelProhibitions(int minAllowed, int maxAllowed, IEnumerable<(int Attribute, int Level)> attributeNullLevelPairs)
        {
            var pairs = new List<BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair>();
            foreach (var (attribute, level) in attributeNullLevelPairs)
            {
                // the Attribute classes assume that counting starts at 1, so we need to adjust the indexes
                pairs.Add(new BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair { Attribute = attribute + 1, Level = level + 1 });
            }

            // minAllowed and maxAllowed are passed through unchecked and apply to the whole group
            // of pairs.
            _groupProhibitions.Add(new CvaLegacyGroupProhibition(minAllowed, maxAllowed, pairs));
        }

        /// <summary>
        /// Create the design.
        /// </summary>
        public OperationResult<ConjointTask> CreateTask(CvaTaskType cvaTaskType, bool throwOutObvious)
        {
            // Copies of the accumulated prohibition lists are taken here, so later Add calls do
            // not change settings already handed to a designer.
            var designSettings = new CvaLegacyDummyDesignGenerationSettings
            {
                TaskType = cvaTaskType,
                ThrowOutObvious = throwOutObvious,
                Prohibitions = _prohibitions.ToArray(),
                GroupProhibitions = _groupProhibitions.ToArray()
            };
            // A designer built here is used for one design only; CreateTask can be called again
            // with the same prohibitions.
            var oDesigner = new CvaLegacyDummyDesigner(_attributeTable, designSettings);
            return oDesigner.CreateDesign();
        }
    }
}
