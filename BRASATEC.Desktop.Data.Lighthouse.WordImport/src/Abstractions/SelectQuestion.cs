/*
 * Models a question where respondents pick from a list, shown as radio buttons, checkboxes or a
 * dropdown, with optional randomizing and limits on how many may be chosen. ToImportModel copies
 * the shared question fields with trimmed texts, maps the input type onto the import enum,
 * converts the list, and copies the remaining settings unchanged.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class SelectQuestion : Question
    {
        public SelectInputType Type { get; set; }
        
        public BrasatecList List { get; set; } = new BrasatecList();
        
        public bool Randomize { get; set; }
        
        public int? Minimum { get; set; }

        public int? Maximum { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            SelectQuestionImportModel selectQuestionImportModel = new SelectQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray()
            };
            // Undefined exports as RadioButton, and each other listed type maps to the import
            // value of the same name. Any other value throws NotImplementedException, so a new
            // SelectInputType needs a branch here.
            selectQuestionImportModel.Type = ((Type == SelectInputType.Undefined) ? SelectQuestionInputTypeImportModel.RadioButton : ((Type == SelectInputType.RadioButton) ? SelectQuestionInputTypeImportModel.RadioButton : ((Type == SelectInputType.Checkbox) ? SelectQuestionInputTypeImportModel.Checkbox : ((Type != SelectInputType.Dropdown) ? throw new NotImplementedException() : SelectQuestionInputTypeImportModel.Dropdown))));
            // The list defaults to an empty one, which exports with a null name and no items.
            selectQuestionImportModel.List = List.ToImportModel();
            selectQuestionImportModel.Randomize = Randomize;
            // The limits are copied as given, with no check that Minimum does not exceed Maximum.
            selectQuestionImportModel.Minimum = Minimum;
            selectQuestionImportModel.Maximum = Maximum;
            return selectQuestionImportModel;
        }
    }
}
