/*
 * Holds a grid question from the Word import and turns it into the schema import model.
 * ToImportModel copies the shared question fields with their text trimmed and converts skips and
 * the row and column lists through their own ToImportModel methods. It maps the input type and
 * direction enums onto the import model's enums, and passes the numeric and flag settings through
 * unchanged, nulls included.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class GridQuestion : Question
    {
        /// <summary>
        /// ToImportModel maps both Undefined and RadioButton to RadioButton, and maps Checkbox,
        /// Numeric and OpenEnd to their namesakes. Any other value throws
        /// ArgumentOutOfRangeException, so a new enum member needs its own branch there.
        /// </summary>
        public GridInputType Type { get; set; }
        /// <summary>
        /// On export, Undefined and Rows both become Rows and only Columns gives Columns; any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        public GridDirection Direction { get; set; }
        /// <summary>
        /// Row and column lists start empty so ToImportModel can convert them without a null check.
        /// </summary>
        public BrasatecList RowList { get; set; } = new BrasatecList();
        public bool RandomizeRows { get; set; }
        public BrasatecList ColumnList { get; set; } = new BrasatecList();
        public bool RandomizeColumns { get; set; }
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
        public double? DontKnow { get; set; }
        public bool? AllowDecimals { get; set; }
        public bool? MultipleLines { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            return new GridQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray(),
                Type = Type == GridInputType.Undefined || Type == GridInputType.RadioButton ? GridQuestionInputTypeImportModel.RadioButton :
                       Type == GridInputType.Checkbox ? GridQuestionInputTypeImportModel.Checkbox :
                       Type == GridInputType.Numeric ? GridQuestionInputTypeImportModel.Numeric :
                       Type == GridInputType.OpenEnd ? GridQuestionInputTypeImportModel.OpenEnd : throw new ArgumentOutOfRangeException(nameof(Type)),
                Direction = Direction == GridDirection.Undefined || Direction == GridDirection.Rows ? GridQuestionDirectionImportModel.Rows :
                            Direction == GridDirection.Columns ? GridQuestionDirectionImportModel.Columns : throw new ArgumentOutOfRangeException(nameof(Direction)),
                RowList= RowList.ToImportModel(),
                RandomizeRows = RandomizeRows,
                ColumnList = ColumnList.ToImportModel(),
                RandomizeColumns = RandomizeColumns,
                Minimum = Minimum,
                Maximum = Maximum,
                DontKnow = DontKnow,
                AllowDecimals = AllowDecimals,
                MultipleLines = MultipleLines
            };
        }
    }
}
