/*
 * Plain data classes describing a survey project to import, with ProjectImportModel as the root
 * that holds arrays of lists, survey items and several kinds of exercise. Survey items form a
 * hierarchy: an empty SurveyItemImportModel base, a page break, and an abstract
 * QuestionImportModel whose subclasses add settings for each question kind. Questions and MaxDiff
 * exercises point at lists through QListImportModel, which is either predefined with inline items
 * or constructed from a parent list name plus a logic string. The conjoint exercise kinds share a
 * name and attribute dictionary, while MaxDiff stands apart. Besides two property defaults and one
 * computed flag, the types only hold values.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1
{
    /// <summary>
    /// Adds a pair count to the shared conjoint name and attributes.
    /// </summary>
    public class AcaExerciseImportModel : ConjointExerciseImportModel
    {
        public int NumPairs
        {
            get;
            set;
        }
    }

    public class AcbcExerciseImportModel : ConjointExerciseImportModel
    {
    }

    /// <summary>
    /// Adds the concepts shown per task and the number of tasks to the shared conjoint fields.
    /// </summary>
    public class CbcExerciseImportModel : ConjointExerciseImportModel
    {
        public int ConceptsPerTask
        {
            get;
            set;
        }

        public int NumTasks
        {
            get;
            set;
        }
    }

    public class ConjointExerciseImportModel
    {
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Maps each string key to an array of strings; there is no initializer, so it stays null
        /// until assigned.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string[]> Attributes
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Takes its choices from a list and has an optional total that answers are measured against.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ConstantSumQuestionImportModel : QuestionImportModel
    {
        public QListImportModel List
        {
            get;
            set;
        }

        public bool Randomize
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so an unset total (null) stays distinct from an explicit 0.
        /// </summary>
        public double? Total
        {
            get;
            set;
        }

        public bool AllowDecimals
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Names another list and carries a logic string that is stored here unparsed.
    /// </summary>
    public class ConstructedQListImportModel : QListImportModel
    {
        public string ParentListName
        {
            get;
            set;
        }

        public string Logic
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Adds a pairwise flag and a task count to the shared conjoint fields.
    /// </summary>
    public class CvaExerciseImportModel : ConjointExerciseImportModel
    {
        public bool Pairwise
        {
            get;
            set;
        }

        public int NumTasks
        {
            get;
            set;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ExplanatoryTextQuestionImportModel : QuestionImportModel
    {
    }

    /// <summary>
    /// Draws rows and columns from two separate lists. The numeric and text options are nullable so
    /// that an absent setting stays distinct from false or 0.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class GridQuestionImportModel : QuestionImportModel
    {
        public GridQuestionInputTypeImportModel Type
        {
            get;
            set;
        }

        public GridQuestionDirectionImportModel Direction
        {
            get;
            set;
        }

        public QListImportModel RowList
        {
            get;
            set;
        }

        public bool RandomizeRows
        {
            get;
            set;
        }

        public QListImportModel ColumnList
        {
            get;
            set;
        }

        public bool RandomizeColumns
        {
            get;
            set;
        }

        public double? Minimum
        {
            get;
            set;
        }

        public double? Maximum
        {
            get;
            set;
        }

        public double? DontKnow
        {
            get;
            set;
        }

        public bool? AllowDecimals
        {
            get;
            set;
        }

        public bool? MultipleLines
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Does not inherit from ConjointExerciseImportModel, so it has no Attributes dictionary and
    /// takes its items from a list instead.
    /// </summary>
    public class MaxDiffExerciseImportModel
    {
        public string Name
        {
            get;
            set;
        }

        public QListImportModel Items
        {
            get;
            set;
        }

        public int ItemsPerTask
        {
            get;
            set;
        }

        public int NumTasks
        {
            get;
            set;
        }
    }

    /// <summary>
    /// AllowDecimals here is a plain bool that defaults to false, unlike the nullable one on the
    /// grid model.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class NumericQuestionImportModel : QuestionImportModel
    {
        public double? Minimum
        {
            get;
            set;
        }

        public double? Maximum
        {
            get;
            set;
        }

        public double? DontKnow
        {
            get;
            set;
        }

        public bool AllowDecimals
        {
            get;
            set;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class OpenEndQuestionImportModel : QuestionImportModel
    {
        public bool? MultipleLines
        {
            get;
            set;
        }

        /// <summary>
        /// Bounds are int? and stay null when not given.
        /// </summary>
        public int? Minimum
        {
            get;
            set;
        }

        public int? Maximum
        {
            get;
            set;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class PageBreakImportModel : SurveyItemImportModel
    {
    }

    /// <summary>
    /// Carries its items inline instead of deriving them from another list.
    /// </summary>
    public class PredefinedQListImportModel : QListImportModel
    {
        public QListItemImportModel[] Items
        {
            get;
            set;
        }
    }

    /// <summary>
    /// No array has an initializer, so any section missing from the source stays null rather than
    /// empty, and readers must check for null.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ProjectImportModel
    {
        public QListImportModel[] Lists
        {
            get;
            set;
        }

        public SurveyItemImportModel[] Survey
        {
            get;
            set;
        }

        public AcaExerciseImportModel[] AcaExercises
        {
            get;
            set;
        }

        public AcbcExerciseImportModel[] AcbcExercises
        {
            get;
            set;
        }

        public CbcExerciseImportModel[] CbcExercises
        {
            get;
            set;
        }

        public CvaExerciseImportModel[] CvaExercises
        {
            get;
            set;
        }

        public MaxDiffExerciseImportModel[] MaxDiffExercises
        {
            get;
            set;
        }
    }

    /// <summary>
    /// A property typed as this base may hold a PredefinedQListImportModel or a
    /// ConstructedQListImportModel, so a reader must type-test it to reach the items or the logic.
    /// </summary>
    public class QListImportModel
    {
        public string Name
        {
            get;
            set;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class QListItemImportModel
    {
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Per-item flags that mark an item as other-specify or exclusive.
        /// </summary>
        public bool OtherSpecify
        {
            get;
            set;
        }

        public bool Exclusive
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Abstract, so only the concrete question kinds can be created. They all share name, header,
    /// text, footer and skip settings.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public abstract class QuestionImportModel : SurveyItemImportModel
    {
        public string Name
        {
            get;
            set;
        }

        public string Header1
        {
            get;
            set;
        }

        public string Header2
        {
            get;
            set;
        }

        public string QuestionText
        {
            get;
            set;
        }

        public string Footer
        {
            get;
            set;
        }

        public SkipImportModel[] Skips
        {
            get;
            set;
        }

        /// <summary>
        /// A newly created question starts as required (true). Callers can still assign false or
        /// null, giving three possible states.
        /// </summary>
        public bool? Required
        {
            get;
            set;
        } = true;
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class RankingQuestionImportModel : QuestionImportModel
    {
        /// <summary>
        /// Starts as DragToContainer, the last member. Enum properties without an initializer start
        /// at the zero member, so SelectQuestionImportModel.Type starts as RadioButton.
        /// </summary>
        public RankingQuestionInputTypeImportModel Type
        {
            get;
            set;
        } = RankingQuestionInputTypeImportModel.DragToContainer;

        public QListImportModel List
        {
            get;
            set;
        }

        public bool Randomize
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so leaving it unset (null) is distinct from setting 0.
        /// </summary>
        public int? Partial
        {
            get;
            set;
        }

        public int? Minimum
        {
            get;
            set;
        }

        public int? Maximum
        {
            get;
            set;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SelectQuestionImportModel : QuestionImportModel
    {
        /// <summary>
        /// No initializer, so this starts at default(enum), which is RadioButton.
        /// </summary>
        public SelectQuestionInputTypeImportModel Type
        {
            get;
            set;
        }

        public QListImportModel List
        {
            get;
            set;
        }

        public bool Randomize
        {
            get;
            set;
        }

        public int? Minimum
        {
            get;
            set;
        }

        public int? Maximum
        {
            get;
            set;
        }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SemanticDifferentialQuestionImportModel : QuestionImportModel
    {
        public SemanticDifferentialQuestionInputTypeImportModel Type
        {
            get;
            set;
        }

        /// <summary>
        /// The left, right and scale texts come from three separate list references.
        /// </summary>
        public QListImportModel LeftSideList
        {
            get;
            set;
        }

        public QListImportModel RightSideList
        {
            get;
            set;
        }

        public QListImportModel ScaleList
        {
            get;
            set;
        }

        /// <summary>
        /// Left and Right are int? and stay null when not given.
        /// </summary>
        public int? Left
        {
            get;
            set;
        }

        public int? Right
        {
            get;
            set;
        }

        public bool RandomizeRows
        {
            get;
            set;
        }

        /// <summary>
        /// An enum rather than a bool, so it can pick None, Columns or IndividualItems. It starts
        /// at None, the zero member.
        /// </summary>
        public SemanticDifferentialQuestionColumnRandomizationImportModel RandomizeColumns
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Type picks pre or post skip, and ToType picks the kind of target. To is a target name
    /// string, and Logic is a condition string stored unparsed next to the AlwaysSkip flag.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SkipImportModel
    {
        public SkipTypeImportModel Type
        {
            get;
            set;
        }

        public SkipToTypeImportModel ToType
        {
            get;
            set;
        }

        public string To
        {
            get;
            set;
        }

        public bool AlwaysSkip
        {
            get;
            set;
        }

        public string Logic
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Empty common base, so pages breaks and questions can share one Survey array.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SurveyItemImportModel
    {
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class TerminationQuestionImportModel : QuestionImportModel
    {
        public bool? Qualified
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only and computed on each access. Null or "" gives false, while " " gives true
        /// because IsNullOrEmpty does not trim whitespace.
        /// </summary>
        public bool HasUrl { get { return !string.IsNullOrEmpty(Url); } }

        public string Url
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Enum members carry implicit values from their order (Rows = 0, Columns = 1), so reordering
    /// any enum here changes the numbers behind existing values.
    /// </summary>
    public enum GridQuestionDirectionImportModel
    {
        Rows,
        Columns
    }

    public enum GridQuestionInputTypeImportModel
    {
        RadioButton,
        Checkbox,
        Numeric,
        OpenEnd
    }

    /// <summary>
    /// DragToContainer is value 4 and is the member RankingQuestionImportModel.Type starts with.
    /// </summary>
    public enum RankingQuestionInputTypeImportModel
    {
        Numeric,
        Dropdown,
        SortVertically,
        SortHorizontally,
        DragToContainer
    }

    public enum SelectQuestionInputTypeImportModel
    {
        RadioButton,
        Checkbox,
        Dropdown
    }

    public enum SemanticDifferentialQuestionColumnRandomizationImportModel
    {
        None,
        Columns,
        IndividualItems
    }

    public enum SemanticDifferentialQuestionInputTypeImportModel
    {
        Slider,
        RadioButton
    }

    /// <summary>
    /// Five target kinds for a skip. SkipImportModel.ToType starts at NamedQuestion, the zero
    /// member.
    /// </summary>
    public enum SkipToTypeImportModel
    {
        NamedQuestion,
        NextQuestion,
        EndOfBlock,
        NextLoopIteration,
        EndOfLoop
    }

    /// <summary>
    /// SkipImportModel.Type starts at PreSkip, the zero member, unless it is set.
    /// </summary>
    public enum SkipTypeImportModel
    {
        PreSkip,
        PostSkip
    }
}
