/*
 * Holds the options a dummy designer reads: task type, whether obvious tasks are rejected, and the
 * prohibition lists.
 */
using BRASATEC.Data.Cva.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	public class CvaLegacyDummyDesignGenerationSettings
	{
		public CvaTaskType TaskType { get; set; }
		public bool ThrowOutObvious { get; set; }
		public CvaLegacyProhibition[] Prohibitions { get; set; }
		public CvaLegacyGroupProhibition[] GroupProhibitions { get; set; }
	}
}
