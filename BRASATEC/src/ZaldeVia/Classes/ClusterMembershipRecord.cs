namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// The cluster label assigned to one record for one group count.
/// </summary>
public class ClusterMembershipRecord
{
	public string RecordId { get; set; }

	public int GroupCount { get; set; }

	/// <summary>
	/// Zero-based cluster index; negative values mark outliers.
	/// </summary>
	public int ClusterLabel { get; set; }
}
