/*
 * Holds the prohibition data the legacy designer receives in its settings, as attribute-level
 * pairs. CbcLegacyProhibition lays them out per concept, and CbcLegacyGroupProhibition keeps a
 * flat list with minimum and maximum allowed counts.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Design.Cbc.Designer.Legacy;

public class AttributeLevelPair
{
    /// <summary>
    /// Attribute and Level stay -1 until assigned.
    /// </summary>
    public int Attribute { get; set; } = -1;

    public int Level { get; set; } = -1;
}

public class CbcLegacyProhibition
{
    private int _attributeCount;
    private int _conceptCount;
    private readonly List<AttributeLevelPair> _pairs = [];

    public AttributeLevelPair this[int index]
    {
        get => _pairs[index];
        set => _pairs[index] = value;
    }

    /// <summary>
    /// Replaces, rather than extends, any pairs from an earlier call.
    /// </summary>
    public void SetData(int attributeCount, int conceptCount, IList<AttributeLevelPair> pairs)
    {
        _attributeCount = attributeCount;
        _conceptCount = conceptCount;
        _pairs.Clear();
        _pairs.AddRange(pairs);
    }

    public int GetNumAtts()
    {
        return _attributeCount;
    }

    public int GetNumConcepts()
    {
        return _conceptCount;
    }

    public int GetNumAttLevPairs()
    {
        return _pairs.Count;
    }

    /// <summary>
    /// Pairs are stored concept by concept: with 4 attributes, concept 1 and attribute 2 read index
    /// 1 × 4 + 2 = 6.
    /// </summary>
    public AttributeLevelPair GetAttLevPair(int concept, int att)
    {
        return _pairs[concept * _attributeCount + att];
    }
}

public class CbcLegacyGroupProhibition
{
    private int _minAllowedAtts;
    private int _maxAllowedAtts;
    private List<AttributeLevelPair> _pairs = [];

    public CbcLegacyGroupProhibition(int minAllowed, int maxAllowed, IList<AttributeLevelPair> pairs)
    {
        _minAllowedAtts = minAllowed;
        _maxAllowedAtts = maxAllowed;
        // ToList copies the pairs, so later changes to the caller's list do not reach this object.
        _pairs = pairs.ToList();
    }

    public int GetMinNumAllowedAtts()
    {
        return _minAllowedAtts;
    }

    public int GetMaxNumAllowedAtts()
    {
        return _maxAllowedAtts;
    }

    public int GetNumAttLevPairs()
    {
        return _pairs.Count;
    }

    public AttributeLevelPair GetAttLevPair(int ciConceptIndex)
    {
        return _pairs[ciConceptIndex];
    }
}
