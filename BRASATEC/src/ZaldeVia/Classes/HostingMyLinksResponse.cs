/*
 * Shape of a JSON response holding a collection of studies, each with login, admin and name
 * strings, which Newtonsoft.Json maps through the JsonProperty names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	public class HostingMyLinksResponse
	{
		[JsonProperty(PropertyName = "studies")]
		public ICollection<HostingStudies> Studies { get; set; }
	}

	public class HostingStudies
	{
		[JsonProperty(PropertyName = "login")]
		public string Login { get; set; }
		[JsonProperty(PropertyName = "admin")]
		public string Admin { get; set; }
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
	}
}
