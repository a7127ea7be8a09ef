/*
 * Collects design parameters and prohibitions, runs the legacy CVA designer, and keeps the
 * resulting design for per-version reads. Callers set parameters and add prohibitions, call
 * CreateDesign, then call GetVersion only after a successful CreateDesign, since _design stays
 * null until then.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Design.Cva.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Design.Cva.Designer.Legacy;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BRASATEC.ZaldeVia.Classes;
public class CvaDesignerAdapter
{
    readonly IAttributeTable _attributeTable;
    /// <summary>
    /// Replaced as a whole by SetDesignParameters; the prohibition lists are kept apart and copied
    /// in only by CreateDesign, so they survive that replacement.
    /// </summary>
    private CvaLegacyDesignGenerationSettings _settings = new();

    private ConjointDesign _design = null;
    private readonly List<CvaLegacyProhibition> _prohibitions = new();
    private readonly List<CvaLegacyGroupProhibition> _groupProhibitions = new();
    public CvaDesignerAdapter( IAttributeTable attributeTable )
    {
        _attributeTable = attributeTable;
    }

    public int DesignerVersion => 2;

    public void SetDesignParameters(CvaDesignSettings lhsCvaDesignSettings)
    {
        _settings = lhsCvaDesignSettings.ToDesignerSettings();
    }

    /// <summary>
    /// prohibitionPairs is a flat list of zero-based (attribute, level) pairs turned into one-based
    /// pairs, e.g. [0,2,1,0] becomes (1,3) and (2,1).
    /// </summary>
    public void AddProhibition( int numConcepts, int numAtts, ref int[] prohibitionPairs )
    {
        List<BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair> prohibitions = new();
        for (int i = 0; i < prohibitionPairs.Length; i += 2)
        {
            prohibitions.Add(new BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair() { Attribute = prohibitionPairs[i] + 1, Level = prohibitionPairs[i + 1] + 1 });
        }
        _prohibitions.Add(new CvaLegacyProhibition(
            numAtts,
            numConcepts,
            prohibitions));
    }
    /// <summary>
    /// minAllowed and maxAllowed go to the group prohibition unchanged, while each zero-based
    /// attribute and level index is stored plus one.
    /// </summary>
    public void AddNullLevelProhibitions( int minAllowed, int maxAllowed, IEnumerable<(int attIndex, int levelIndex)> attributeNullLevelPairs )
    {
        List<BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair> attributeLevels = new();
        foreach (var (attIndex, levelIndex) in attributeNullLevelPairs)
        {
            attributeLevels.Add(new BRASATEC.Design.Cva.Designer.Legacy.AttributeLevelPair() { Attribute = attIndex + 1, Level = levelIndex + 1 });
        }
        _groupProhibitions.Add(new CvaLegacyGroupProhibition(
            minAllowed,
            maxAllowed,
            attributeLevels));
    }

    /// <summary>
    /// Prohibitions added since the last call are included; the design is stored only on Success,
    /// and a failed run keeps any earlier design.
    /// </summary>
    public OperationResult CreateDesign( IProgress<ProgressUpdate> progress, CancellationToken cancellationToken )
    {
        _settings.Prohibitions = _prohibitions.ToArray( );
        _settings.GroupProhibitions = _groupProhibitions.ToArray( );
        var result = new CvaLegacyDesigner( _attributeTable, _settings ).CreateDesign( progress, cancellationToken );
        if (result.Status == OperationResultStatus.Success)
        {
            _design = new ConjointDesign( );
            _design.AddRange(result.Model.Design);
        }
        return result;
    }

    /// <summary>
    /// Flattens one version in task, concept, attribute order, the layout CvaBuildAdapter indexes
    /// as task * concepts * attributes; the array is sized from task 0's concept and attribute
    /// counts.
    /// </summary>
    public void GetVersion( int index, out int[] version )
    {
        var design = _design[ index ];
        version = new int[design.TaskCount * design[0].ConceptCount * design[0].AttributeCount];
        int curVector = 0;
        for (int iTask = 0; iTask < design.TaskCount; iTask++)
        {
            for (int iConcept = 0; iConcept < design[iTask].ConceptCount; iConcept++)
            {
                for (int iAtt = 0; iAtt < design[iTask].AttributeCount; iAtt++)
                {
                    version[curVector] = Convert.ToInt32( design[iTask][iConcept][iAtt] );
                    curVector++;
                }
            }
        }
    }
}
