using System.Collections.Generic;

namespace BRASATEC.Design.Cva.Designer.Abstractions
{
	/// <summary>
	/// The versions a CVA designer created, numbered from 1.
	/// </summary>
	public class CvaDesignerResult
	{
		public IList<CvaDesignVersion> Design { get; set; }
	}
}
