/*
 * Declares option sets for layout, export, randomization, expression precedence, choice designs
 * and data import, each as an enum nested in a static class of its own, so callers write names
 * such as ETableLayout.Enum.VERTICAL. Several enums carry Description attributes for display text.
 * The two data-type enums also carry DataColumnDataType attributes that tie each member to a CLR
 * type. Members without explicit values number from zero in declaration order, so reordering them
 * changes the integer each name stands for.
 */
using System;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
	public static class ETableLayout
	{
		public enum Enum
		{
			/// <summary>
			/// UNDEFINED is 0, which is also the value a field of this type holds before it is
			/// assigned.
			/// </summary>
			UNDEFINED,
			VERTICAL,
			HORIZONTAL,
			NONE,
		}
	}

	public static class EQuestionLayout
	{
		public enum Enum
		{
			UNDEFINED,
			VERTICAL,
			HORIZONTAL,
		}
	}

	public static class EMultiEditValueStatus
	{
		public enum Enum
		{
			/// <summary>
			/// NORMAL comes first here, so it, not UNDEFINED, is 0 and the default value.
			/// </summary>
			NORMAL,
			UNDEFINED,
			CHANGED
		}
	}

	public static class EMergedRowsMultipleItemStyle
	{
		public enum Enum
		{
			/// <summary>
			/// The Description values are display text. More than one member can share the same
			/// text.
			/// </summary>
			[Description("None")]
			LINE_BREAK,
			[Description("bullets")]
			BULLET_DISC,
			[Description("bullets - circle")]
			BULLET_CIRCLE,
			[Description("bullets")]
			BULLET_SQUARE,
			/// <summary>
			/// The members run from LINE_BREAK at 0 to NUMBERED at 4, and LINE_BREAK is the default
			/// even though its text reads "None".
			/// </summary>
			[Description("numbers")]
			NUMBERED
		}
	}

	public static class EExportMultipleResponseFormat
	{
		public enum Enum
		{
			/// <summary>
			/// UNDEFINED is 0 and shows the text "None".
			/// </summary>
			[Description("None")]
			UNDEFINED,
			[Description("Item Numbers (one per column)")]
			ITEM_NUMBERS,
			[Description("Checked / Unchecked (one per column)")]
			CHECKED_UNCHECKED,
			[Description("Item Numbers (one column)")]
			ITEM_NUMBERS_ONE_COLUMN,
		}
	}


	public static class EGridVariableType
	{
		public enum Enum
		{
			UNDEFINED,
			SELECT,
			NUMERIC,
			OPEN_END,
			CONSTANT_SUM,
			RANKING
		}
	}


	public static class EOpenEndType
	{
		public enum Enum
		{
			UNDEFINED,
			FIXED,
			FREE,
		}
	}

	public static class EDataSource
	{
		public enum Enum
		{
			/// <summary>
			/// Values start at 1, so 0, the default of this type, matches no named data source.
			/// </summary>
			[Description("Web")]
			WEB = 1,
			[Description("CAPI")]
			CAPI = 2,
			[Description("Paper and Pencil")]
			PAPER_AND_PENCIL = 3,
			[Description("Local Test")]
			LOCAL_TEST = 4,
			[Description("Admin Module Test Mode")]
			ADMIN_MODULE_TEST_MODE = 5,
			[Description("Data Generator")]
			DATA_GENERATOR = 6
		}
	}


	public static class EFreeFormatVariableType
	{
		public enum Enum
		{
			/// <summary>
			/// UNDEFINED has no Description attribute, unlike every other member here.
			/// </summary>
			UNDEFINED,
			[Description("select (Dropdown)")]
			COMBO,
			[Description("textarea")]
			TEXT_AREA,
			[Description("text (Text Box)")]
			TEXT,
			[Description("text (Numeric)")]
			NUMERIC,
			[Description("checkbox")]
			CHECK_BOX,
			[Description("radio")]
			RADIO,
			[Description("hidden")]
			HIDDEN
		}
	}

	public static class EQuotaCellCountMethod
	{
		public enum Enum
		{
			UNDEFINED,
			COMPLETES,
			IN_PROCESS,
		}
	}

	public static class ESubmitStyle
	{
		public enum Enum
		{
			UNDEFINED,
			BUTTONS,
			GRAPHIC
		}
	}

	public static class ERandType
	{
		public enum Enum
		{
			/// <summary>
			/// Setting UNDEFINED to -1 leaves NONE at 0, so an unassigned value reads as NONE, not
			/// UNDEFINED.
			/// </summary>
			UNDEFINED = -1,
			NONE = 0,
			ALL = 1,
			RANGE = 2,
			LEASTFILLCOUNTS = 3,
			/// <summary>
			/// With no value given, this is 4, one more than LEASTFILLCOUNTS.
			/// </summary>
			LEASTFILLPERCENTAGES,
		}
	}

	public static class ESortOrder
	{
		public enum Enum
		{
			UNDEFINED,
			ASCENDING,
			DESCENDING
		}
	}

	public static class ERecodeValue
	{
		public enum Enum
		{
			/// <summary>
			/// NO_RECODE is 0 and so is the default.
			/// </summary>
			NO_RECODE,
			OTHER_SPECIFY,
			NONE_OF_THE_ABOVE,
			LIST,
			QUESTION,
		}
	}


	public static class ECheckVerificationType
	{
		public enum Enum
		{
			UNDEFINED,
			NONE,
			RANGE,
		}
	}


	public static class EExportFilter
	{
		public enum Enum
		{
			UNDEFINED,
			ALL,
			COMPLETES_ONLY,
			INCOMPLETES_ONLY,
		}
	}

	public static class EExportFileTypes
	{
		public enum Enum
		{
			UNDEFINED,
			CSV,
			SPSS,
			TAB,
			EXCEL,
			EXCEL2007,
			OPEN_END,
			RAW
		}
	}

	/// <summary>
	/// Higher values bind tighter. Members with equal values share a level, so converting a number
	/// back to a name cannot tell which of them was meant.
	/// </summary>
	public static class EExpressionBuilderPrecedence
	{
		public enum Enum
		{
			/// <summary>
			/// Zero is below every operator.
			/// </summary>
			LOWEST_PRECEDENCE = 0,
			/// <summary>
			/// FUNCTION_CALL and LEFT_PAREN sit at 1, just above LOWEST_PRECEDENCE, so every binary
			/// and unary operator below binds tighter than either of them.
			/// </summary>
			FUNCTION_CALL = 1,
			LEFT_PAREN = 1,
			/// <summary>
			/// XOR at 2 is below OR at 3, so when the two are mixed, OR binds first.
			/// </summary>
			XOR = 2,
			OR = 3,
			AND = 4,
			EQUAL = 5,
			NOT_EQUAL = 5,
			/// <summary>
			/// The four ordering comparisons share 6, one level above EQUAL and NOT_EQUAL at 5.
			/// </summary>
			LESS_THAN = 6,
			LESS_THAN_EQUAL = 6,
			GREATER_THAN = 6,
			GREATER_THAN_EQUAL = 6,
			ADD = 7,
			SUBTRACT = 7,
			AMPERSAND = 7,
			/// <summary>
			/// In "a + b * c", MULTIPLY at 8 is higher than ADD at 7, so b * c is grouped first.
			/// </summary>
			MULTIPLY = 8,
			DIVIDE = 8,
			MOD = 8,
			POWER = 9,
			/// <summary>
			/// NEGATIVE and NOT at 10 sit above POWER at 9, the highest level in the list.
			/// </summary>
			NEGATIVE = 10,
			NOT = 10,
		}
	}

	public static class EProgressBarPosition
	{
		public enum Enum
		{
			/// <summary>
			/// NONE is 0, so an unassigned value means no progress bar position.
			/// </summary>
			NONE,
			TOP,
			BOTTOM,
		}
	}

	public static class ETerminationStatus
	{
		public enum Enum
		{
			/// <summary>
			/// The gaps between these values mean they are not a running index, so they must not be
			/// renumbered.
			/// </summary>
			UNDEFINED = -1,
			/// <summary>
			/// No member is 0, so the default value of this type matches none of the names.
			/// </summary>
			NOT_TERM_INCOMPLETE = 2,
			TERM_INCOMPLETE = 4,
			TERM_COMPLETE = 5,
		}
	}

	public static class EAttributeType
	{
		public enum Enum
		{
			/// <summary>
			/// Explicit values 0 to 3 fix each member's integer whatever the declaration order.
			/// </summary>
			UNDEFINED = 0,
			PLACEHOLDER = 1,
			ACBC = 2,
			SUMMED_PRICE = 3
		}
	}

	public static class EMustHaveUnacceptable
	{
		public enum Enum
		{
			/// <summary>
			/// Signed on purpose: -1 unacceptable, 0 neutral, 1 must-have.
			/// </summary>
			UNACCEPTABLE = -1,
			ACCEPTABLE = 0,
			MUST_HAVE = 1
		}
	}

	public static class ECbcDesignType
	{
		public enum Enum
		{
			/// <summary>
			/// Explicit values 0 to 2 keep these integers stable if members are reordered.
			/// </summary>
			TRADITIONAL = 0,
			ALT_SPECIFIC = 1,
			PARTIAL_PROFILE = 2
		}
	}

	public static class EConditionalRelationshipType
	{
		public enum Enum
		{
			/// <summary>
			/// PRICE is 0 and so is the default, as this enum has no UNDEFINED member.
			/// </summary>
			PRICE,
			DISPLAY,
			DISPLAY_ACBC
		}
	}

	public static class EConceptSortType
	{
		public enum Enum
		{
			/// <summary>
			/// SORT_NONE is 0 and the default.
			/// </summary>
			SORT_NONE,
			SORT_RANDOM,
			SORT_FIXED
		}
	}

	// Maxdiff
	public static class ENoneAlternative
	{
		public enum Enum
		{
			UNDEFINED,
			DO_NOT_INCLUDE,
			TRADITIONAL,
			DUAL_RESPONSE
		}
	}

	public static class EMaxdiffStyles
	{
		public enum Enum
		{
			UNDEFINED,
			/// <summary>
			/// Each position has a WORST_FIRST twin four places later, for example SPLIT is 1 and
			/// SPLIT_WORST_FIRST is 5, and BOTTOM is 4 and BOTTOM_WORST_FIRST is 8.
			/// </summary>
			SPLIT,
			LEFT,
			RIGHT,
			BOTTOM,
			SPLIT_WORST_FIRST,
			LEFT_WORST_FIRST,
			RIGHT_WORST_FIRST,
			BOTTOM_WORST_FIRST
		}
	}
	public static class EMaxdiffPaperAndPencilAnswerType
	{
		public enum Enum
		{
			UNDEFINED,
			ALTERNATIVES,
			ITEM_NUMBERS
		}
	}

	public static class ECvaPaperAndPencilAnswerType
	{
		public enum Enum
		{
			UNDEFINED,
			RATING,
			CARD_NUMBERS
		}
	}

	public static class EAcbcDesignMethod
	{
		public enum Enum
		{
			UNDEFINED,
			ATTRIBUTE_BALANCE,
			MIXED
		}
	}

	public static class EAcaImportancesSource
	{
		public enum Enum
		{
			UNDEFINED,
			GROUP_MEANS,
			EQUAL,
			SCRIPT
		}
	}

	public static class EConditionalTextPosition
	{
		public enum Enum
		{
			/// <summary>
			/// There is no UNDEFINED member, so TOP, at 0, is the default.
			/// </summary>
			TOP,
			BOTTOM,
			ATTRIBUTE,
			LEFT,
			RIGHT,
			CUSTOM
		}
	}

	public static class ECurrencySymbolPosition
	{
		public enum Enum
		{
			UNDEFINED,
			BEFORE,
			AFTER
		}
	}

	public static class ECbcTaskFilter
	{
		public enum Enum
		{
			UNDEFINED,
			RANDOM_ONLY,
			FIXED_ONLY,
			RANDOM_AND_FIXED
		}
	}

	public static class EMergedVariableType
	{
		public enum Enum
		{
			/// <summary>
			/// DataColumnDataType gives the CLR type used for a data column of each kind.
			/// </summary>
			[DataColumnDataType(typeof(long))]
			[Description("Categorical")]
			CATEGORICAL,
			/// <summary>
			/// CONTINUOUS columns use double, while CATEGORICAL uses long and TEXT uses string.
			/// </summary>
			[DataColumnDataType(typeof(double))]
			[Description("Continuous")]
			CONTINUOUS,
			[DataColumnDataType(typeof(string))]
			[Description("Text")]
			TEXT
		}
	}

	public static class EDataType
	{
		public enum Enum
		{
			/// <summary>
			/// void means that no column data is kept for these kinds.
			/// </summary>
			[DataColumnDataType(typeof(void))]
			[Description("")]
			UNDEFINED,
			[DataColumnDataType(typeof(void))]
			[Description("Ignored")]
			IGNORED,
			/// <summary>
			/// TEXT, NUMERIC and INTEGER use the same CLR types, string, double and long, as TEXT,
			/// CONTINUOUS and CATEGORICAL in EMergedVariableType.
			/// </summary>
			[DataColumnDataType(typeof(string))]
			[Description("Text")]
			TEXT,
			[DataColumnDataType(typeof(double))]
			[Description("Decimal Number")]
			NUMERIC,
			[DataColumnDataType(typeof(long))]
			[Description("Whole Number")]
			INTEGER,
		}
	}
	public static class EDuplicateRespondentAction
	{
		public enum Enum
		{
			UNDEFINED,
			/// <summary>
			/// The ALL members repeat the first four in the same order, four places later:
			/// ACCUMULATE is 1 and ACCUMULATE_ALL is 5. QUIT comes last at 9.
			/// </summary>
			ACCUMULATE,
			SKIP,
			OVERWRITE,
			COMBINE,
			ACCUMULATE_ALL,
			SKIP_ALL,
			OVERWRITE_ALL,
			COMBINE_ALL,
			QUIT
		}
	}
}
