/*
 * Holds the settings of a constant sum question, most of them strings that may contain numeric
 * expressions or script, with defaults of a total of 100, a "Total:" label and zero amounts
 * allowed above and below. StudyVerify adds errors for invalid expressions to a shared list, while
 * Save and Load write and read the same fields in one fixed order after a version number. Clone
 * copies every property, and as a study node the object has no children and passes itself to a
 * visitor.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Modules;
    using System.Collections.Generic;
    using System.Linq;

    public class CbcConstantSumSettings : IPersistProjectData, IStudyNode
    {
        //VERSION 1: INITIAL VERSION
        private const int CurrentVersion = 1;

        public string Total
        {
            get;
            set;
        } = @"100";

        public string LeftTotalLabel
        {
            get;
            set;
        } = @"Total:";

        public string RightTotalLabel
        {
            get;
            set;
        } = string.Empty;

        public bool IncludeTotal
        {
            get;
            set;
        } = true;

        public ElementAlignment TotalAlignment
        {
            get;
            set;
        } = ElementAlignment.CENTER;

        /// <summary>
        /// Amount the answers may go above Total, kept as text so it can be an expression, and
        /// checked as numeric by StudyVerify.
        /// </summary>
        public string ErrorOver
        {
            get;
            set;
        } = @"0";

        public string ErrorUnder
        {
            get;
            set;
        } = @"0";

        /// <summary>
        /// Empty means no width is set, and StudyVerify checks the expression only when it is
        /// non-empty.
        /// </summary>
        public string InputBoxWidth
        {
            get;
            set;
        } = string.Empty;

        public string LeftInputLabel
        {
            get;
            set;
        } = string.Empty;

        public string RightInputLabel
        {
            get;
            set;
        } = string.Empty;

        public CbcConstantSumSettings()
        {
        }

        /// <summary>
        /// Copies all twelve properties into a new instance, so a property added to the class must
        /// also be added here and to Save and Load, or copies and saved projects lose it.
        /// </summary>
        public CbcConstantSumSettings Clone()
        {
            return new CbcConstantSumSettings
            {
                AllowDecimals = AllowDecimals,
                ErrorOver = ErrorOver,
                ErrorUnder = ErrorUnder,
                IncludeTotal = IncludeTotal,
                InputBoxWidth = InputBoxWidth,
                LeftInputLabel = LeftInputLabel,
                RightInputLabel = RightInputLabel,
                RequireSubResponse = RequireSubResponse,
                Total = Total,
                LeftTotalLabel = LeftTotalLabel,
                RightTotalLabel = RightTotalLabel,
                TotalAlignment = TotalAlignment
            };
        }

        public bool RequireSubResponse
        {
            get;
            set;
        }

        public bool AllowDecimals
        {
            get;
            set;
        }

        #region IStudyNode Implementation

        /// <summary>
        /// Appends to errorQueryResults rather than replacing its contents, and each message starts
        /// with errorPrefix followed by the name of the field at fault.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(Total, errorPrefix + "Constant Sum Total - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(ErrorUnder, errorPrefix + "Constant Sum Advanced - Amount below the Total Value Allowable - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(ErrorOver, errorPrefix + "Constant Sum Advanced - Amount above the Total Value Allowable - ", true));
            // An empty width is skipped, while Total, ErrorUnder and ErrorOver are checked on
            // every call.
            if (!string.IsNullOrEmpty(InputBoxWidth))
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(InputBoxWidth, errorPrefix + "Constant Sum Advanced - Input Box Width - ", true));
            }
            //rest are script based options
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(LeftInputLabel, errorPrefix + "Constant Sum Input Label - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(LeftTotalLabel, errorPrefix + "Constant Sum Total Label - ", true));
        }

        #endregion

        #region IPersistProjectData Implementation

        /// <summary>
        /// Reads the fields in exactly the order Save writes them, so a mismatch would shift every
        /// later value into the wrong property.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // For any other version number nothing more is read and every property keeps its
            // current value.
            if (reader.ReadLineInt32() == 1)
            {
                Total = reader.ReadTextBlock();
                LeftInputLabel = reader.ReadTextBlock();
                RightInputLabel = reader.ReadTextBlock();

                AllowDecimals = reader.ReadLineBoolean();
                RequireSubResponse = reader.ReadLineBoolean();

                IncludeTotal = reader.ReadLineBoolean();
                LeftTotalLabel = reader.ReadTextBlock();
                RightTotalLabel = reader.ReadTextBlock();
                // The alignment is stored as its integer value, so renumbering the
                // ElementAlignment members would change the meaning of saved projects.
                TotalAlignment = (ElementAlignment)reader.ReadLineInt32();

                ErrorOver = reader.ReadTextBlock();
                ErrorUnder = reader.ReadTextBlock();
                InputBoxWidth = reader.ReadTextBlock();
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version line comes first so that Load can decide how to read the rest.
            writer.WriteLine(CurrentVersion);
            writer.WriteTextBlock(Total);
            writer.WriteTextBlock(LeftInputLabel);
            writer.WriteTextBlock(RightInputLabel);
            writer.WriteLine(AllowDecimals);
            writer.WriteLine(RequireSubResponse);
            writer.WriteLine(IncludeTotal);
            writer.WriteTextBlock(LeftTotalLabel);
            writer.WriteTextBlock(RightTotalLabel);
            writer.WriteLine((int)TotalAlignment);
            writer.WriteTextBlock(ErrorOver);
            writer.WriteTextBlock(ErrorUnder);
            writer.WriteTextBlock(InputBoxWidth);
        }

        #endregion

        /// <summary>
        /// A leaf node, so there are no children to walk.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
