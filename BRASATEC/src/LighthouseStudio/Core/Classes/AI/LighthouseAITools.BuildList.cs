using System.Linq;
using Newtonsoft.Json.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.LighthouseStudio.Core.Classes.AI
{
    public partial class LighthouseAITools
    {
        /// <summary>
        /// Builds a named list from a tool's item array ({ text, otherSpecify, exclusive } each, as
        /// the tool schemas declare); a missing array gives an empty list.
        /// </summary>
        PredefinedQListImportModel BuildList(string name, JToken items)
        {
            return new PredefinedQListImportModel
            {
                Name = name,
                Items = (items as JArray ?? new JArray()).Select(item => new QListItemImportModel
                {
                    Text = item.Value<string>("text") ?? "",
                    OtherSpecify = item.Value<bool?>("otherSpecify") ?? false,
                    Exclusive = item.Value<bool?>("exclusive") ?? false
                }).ToArray()
            };
        }
    }
}
