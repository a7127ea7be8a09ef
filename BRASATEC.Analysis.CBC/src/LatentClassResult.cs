/*
 * Carries a latent-class run's status and error text, which starts empty.
 */
namespace BRASATEC.Analysis.CBC
{
	public class LatentClassResult
	{
		public string Error { get; set;} = string.Empty;
		public LatentClassResultStatus Status { get; set; }
	}
}
