/*
 * Empty common base that lets questions and page breaks share one item list.
 */
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public abstract class QuestionnaireItem
    {
    }
}
