/*
 * Holds the constant-sum options of a question and copies, validates and persists them.
 * StudyVerify checks the totals, tolerances and width, which are held as text, as numeric
 * expressions, and checks the left-hand labels as script-bearing text. Each message is prefixed
 * with the setting's name. Save and Load write and read the same fields in one fixed order after a
 * leading version number, so the two methods must be changed together. As a study node it has no
 * children and passes itself to visitors.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Models
{
    public class CCBCConstantSumSettings : IPersistProjectData, IStudyNode
    {
        private const int CurrentVersion = 1;
        
        public CCBCConstantSumSettings()
        {
        }

        /// <summary>
        /// Every property is a string, bool or enum, so copying member by member gives a clone that
        /// shares no mutable state with the original.
        /// </summary>
        public CCBCConstantSumSettings Clone()
        {
            return new CCBCConstantSumSettings
            {
                AllowDecimals = this.AllowDecimals,
                ErrorOver = this.ErrorOver,
                ErrorUnder = this.ErrorUnder,
                IncludeTotal = this.IncludeTotal,
                InputBoxWidth = this.InputBoxWidth,
                LeftInputLabel = this.LeftInputLabel,
                RightInputLabel = this.RightInputLabel,
                RequireSubResponse = this.RequireSubResponse,
                Total = this.Total,
                LeftTotalLabel = this.LeftTotalLabel,
                RightTotalLabel = this.RightTotalLabel,
                TotalAlignment = this.TotalAlignment
            };
        }

        /// <summary>
        /// Constant Sum Total
        /// </summary>
        public string Total { get; set; } = "100";

        public string LeftTotalLabel { get; set; } = "Total:";

        public string RightTotalLabel { get; set; } = "";

        public bool IncludeTotal { get; set; } = true;

        public EAlign.Enum TotalAlignment { get; set; } = EAlign.Enum.CENTER;

        /// <summary>
        /// Amount above the Total Value Allowable
        /// </summary>
        public string ErrorOver { get; set; } = "0";

        /// <summary>
        /// Amount below the Total Value Allowable
        /// </summary>
        public string ErrorUnder { get; set; } = "0";

        /// <summary>
        /// Input Box width
        /// </summary>
        public string InputBoxWidth { get; set; } = "";

        public string LeftInputLabel { get; set; } = "";

        public string RightInputLabel { get; set; } = "";

        public bool RequireSubResponse { get; set; }

        public bool AllowDecimals { get; set; }

        public void StudyVerify(string strPrefix, Shared.CalvaVel.PerlWriter.WritePerlSymbolTable symbolTable, Shared.CalvaVel.Abstractions.ICalvaVelConfiguration configuration, Desktop.Application.Abstractions.ErrorQueryList oResults)
        {
            // Each check's prefix joins the caller's strPrefix with the setting's name; for
            // example, strPrefix "Q1: " gives "Q1: Constant Sum Total - " for Total.
            ScriptMethods.VerifyNumericExpression(Total, symbolTable, configuration, oResults, strPrefix + "Constant Sum Total - ");
            ScriptMethods.VerifyNumericExpression(ErrorUnder, symbolTable, configuration, oResults, strPrefix + "Constant Sum Advanced - Amount below the Total Value Allowable - ");
            ScriptMethods.VerifyNumericExpression(ErrorOver, symbolTable, configuration, oResults, strPrefix + "Constant Sum Advanced - Amount above the Total Value Allowable - ");
            // An empty width is skipped, so the default "" produces no check. Any other value,
            // including whitespace, goes through the numeric check.
            if(InputBoxWidth != "")
            {
                ScriptMethods.VerifyNumericExpression(InputBoxWidth, symbolTable, configuration, oResults, strPrefix + "Constant Sum Advanced - Input Box Width - ");
            }
            ScriptMethods.VerifyScriptInText(LeftInputLabel, symbolTable, configuration, oResults, strPrefix + "Constant Sum Input Label - ");
            ScriptMethods.VerifyScriptInText(LeftTotalLabel, symbolTable, configuration, oResults, strPrefix + "Constant Sum Total Label - ");
        }

        public void Load(StudyFile studyFile, Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            // Only version 1 is read. For any other number just the version line is consumed and
            // every property keeps its current value, which on a new object is the initializer
            // default.
            int version = studyFile.Stream.ReadLineInt32();
            if (version == 1)
            {
                // The stream holds no field names, so reads must follow Save's order exactly:
                // Total, the two input labels, three flags, the two total labels, alignment as an
                // int, then ErrorOver, ErrorUnder and InputBoxWidth.
                Total = studyFile.Stream.ReadTextBlock();
                LeftInputLabel = studyFile.Stream.ReadTextBlock();
                RightInputLabel = studyFile.Stream.ReadTextBlock();
                AllowDecimals = studyFile.Stream.ReadLineBoolean();
                RequireSubResponse = studyFile.Stream.ReadLineBoolean();
                IncludeTotal = studyFile.Stream.ReadLineBoolean();
                LeftTotalLabel = studyFile.Stream.ReadTextBlock();
                RightTotalLabel = studyFile.Stream.ReadTextBlock();
                // The stored int is cast straight to EAlign.Enum, and C# does not reject numbers
                // outside the declared members.
                TotalAlignment = (EAlign.Enum)studyFile.Stream.ReadLineInt32();
                ErrorOver = studyFile.Stream.ReadTextBlock();
                ErrorUnder = studyFile.Stream.ReadTextBlock();
                InputBoxWidth = studyFile.Stream.ReadTextBlock();
            }
            return;
        }

        public void Save(StudyFile studyFile, System.Collections.Generic.IDictionary<string, object> dependencies)
        {
            // The version is written as the literal 1, which is the only version Load reads.
            studyFile.Stream.WriteLine(1);
            studyFile.Stream.WriteTextBlock(Total);
            studyFile.Stream.WriteTextBlock(LeftInputLabel);
            studyFile.Stream.WriteTextBlock(RightInputLabel);
            studyFile.Stream.WriteLine(AllowDecimals);
            studyFile.Stream.WriteLine(RequireSubResponse);
            studyFile.Stream.WriteLine(IncludeTotal);
            studyFile.Stream.WriteTextBlock(LeftTotalLabel);
            studyFile.Stream.WriteTextBlock(RightTotalLabel);
            studyFile.Stream.WriteLine((int)TotalAlignment);
            studyFile.Stream.WriteTextBlock(ErrorOver);
            studyFile.Stream.WriteTextBlock(ErrorUnder);
            studyFile.Stream.WriteTextBlock(InputBoxWidth);
            return;
        }

        public System.Collections.Generic.IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return System.Linq.Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Double dispatch: the call passes this concrete type, so the compiler picks the visitor's
        /// Visit overload for CCBCConstantSumSettings.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
