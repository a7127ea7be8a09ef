using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats {
	public partial class LighthouseSerializationBinder : SerializationBinder {
		#region private fields

		/// <summary>
		/// Maps legacy stored type names to their current replacement type names.
		/// </summary>

		#endregion
	}
}
