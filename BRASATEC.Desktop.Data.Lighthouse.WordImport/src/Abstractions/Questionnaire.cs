/*
 * The root of an import: shared lists plus the ordered survey items. ToImportModel keeps both
 * orders. Items has no initializer, so it must be assigned before ToImportModel is called.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class Questionnaire
    {
        public IList<BrasatecList> Lists { get; set; } = new List<BrasatecList>();
        
        public IList<QuestionnaireItem> Items { get; set; }

        public ProjectImportModel ToImportModel()
        {
            return new ProjectImportModel
            {
                Lists = Lists.Select(x => x.ToImportModel()).ToArray(),
                Survey = Items.Select(x => x.ToImportModel()).ToArray()
            };
        }
    }
}
