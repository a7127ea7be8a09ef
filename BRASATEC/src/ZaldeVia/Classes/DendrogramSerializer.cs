using Newtonsoft.Json;
using BRASATEC.Analysis.Cluster.Hierarchical;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Serializes and deserializes hierarchical cluster dendrograms to and from JSON.
/// </summary>
internal static class DendrogramSerializer
{
	public static string Serialize(DendrogramNode[] roots)
	{
		return JsonConvert.SerializeObject(roots, Formatting.None);
	}

	public static DendrogramNode[] Deserialize(string json)
	{
		return JsonConvert.DeserializeObject<DendrogramNode[]>(json, _readSettings);
	}

	/// <summary>
	/// Null MaxDepth removes the reader's depth limit, so deeply nested trees can be read back.
	/// </summary>
	private static readonly JsonSerializerSettings _readSettings =
		new JsonSerializerSettings { MaxDepth = null };
}
