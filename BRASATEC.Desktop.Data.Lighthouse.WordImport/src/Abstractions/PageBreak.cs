/*
 * A survey item with no fields of its own; its import form is an empty page-break model.
 */
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class PageBreak : QuestionnaireItem
    {
        public override SurveyItemImportModel ToImportModel()
        {
            return new PageBreakImportModel();
        }
    }
}
