using BRASATEC.Analysis.Utilities.Abstractions;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Extend the default to include latent class information.
/// </summary>
public class LighthouseUtilityRecord : UtilityRecord
{
    /// <summary>
    /// Gets or sets the solution size of latent classes (number of latent classes).
    /// </summary>
    public int? LatentClassSolutionSize { get; set; }

    /// <summary>
    /// Gets or sets the latent class group membership.
    /// </summary>
    public int? LatentClassGroupMembership { get; set; }
}
