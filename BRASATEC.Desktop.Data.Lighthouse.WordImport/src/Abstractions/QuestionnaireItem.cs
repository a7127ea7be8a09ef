/*
 * Base for anything placed in the survey sequence; each kind supplies its own import-model
 * conversion.
 */
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public abstract class QuestionnaireItem
    {
        public abstract SurveyItemImportModel ToImportModel();
    }
}
