using BRASATEC.Design.Cbc.Designer.Abstractions;

namespace BRASATEC.Design.Cbc.Designer.Legacy;

public class CbcLegacyDesignGenerationSettings : CbcDesignGenerationSettings
{
    public CbcLegacyProhibition[] Prohibitions { get; set; }

    public CbcLegacyGroupProhibition[] GroupProhibitions { get; set; }

    /// <summary>
    /// -1 marks the partial-profile range and count as not set.
    /// </summary>
    public int PartialProfileStartAttribute { get; set; } = -1;

    public int PartialProfileEndAttribute { get; set; } = -1;

    /// <summary>
    /// Used as the exponent in the partial-profile time estimate, so it must be set when DesignType
    /// is PartialProfile.
    /// </summary>
    public int PartialProfileAttributesPerConcept { get; set; } = -1;

    public int NoOverlapAttribute { get; set; } = -1;
}
