using LighthouseStudio.Core.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{

    /// <summary>
    /// A symbol's value in the whole respondent level export process
    /// </summary>
    public class ExportSymbol
	{
		private string _variableLabel = string.Empty;

        public ExportSymbol()
        {
            // Lists start empty, so HasValueLabels and ToString never see null.
            ValueLabels = new List<ValueLabel>();
            DataTags = new List<string>();
            Name = string.Empty;
            // Width starts at 1, not 0, so a symbol with no width set still gets one character.
            Width = 1;
        }
        /// <summary>
        /// The data as a string, logically this should be a byte[] for performance reasons but we cannot do this because we export data for Open-ends filename fields which are all strings
        /// </summary>
        public string Data { get; set; }

		public ExportFieldType ExportType { get; set; }

		public bool HasValueLabels => ValueLabels.Count > 0;

		public bool MissingData { get; set; }

		public string Name { get; set; }

		public int NumDecimalPlaces { get; set; }

		/// <summary>
		/// The callback returns the value text and a flag for the respondent.
		/// </summary>
		public Func<RespondentRecord, Tuple<string, bool>> DataCallback { get; set; }

        public string VariableLabel
        {
            get => _variableLabel;
            // Any line break style becomes one space, so the label always stays on one line;
            // "a\r\nb" becomes "a b" and not "a  b". A null value throws on Replace.
            set
            {
                _variableLabel = value;
                _variableLabel = _variableLabel.Replace("\r\n", " ");
                _variableLabel = _variableLabel.Replace("\r", " ");
                _variableLabel = _variableLabel.Replace("\n", " ");
            }
        }

        public LabelBuilder LabelBuilder { get; set; }

		public string SPSSVariableLabel { get; set; }

		public string TabLayVariableLabel { get; set; }

		public int Width { get; set; }

		public List<string> DataTags { get; set; }

		public ExportSymbolTransform Transform { get; set; }

        /// <summary>
        /// A list of valid values and corresponding labels.  This is a list of ValueLabels in case the value is another type (ex: integer)
        /// </summary>
        public IList<ValueLabel> ValueLabels { get; set; }

        /// <summary>
        /// Strongly Typed value for a given value label.  This forces the value to be one of the valid ValueTypes that we accept
        /// </summary>
        public class ValueLabel
        {
            /// <summary>
            /// The value of the value label
            /// </summary>
            public ValueType Value { get; set; }

            /// <summary>
            /// The string for the value label
            /// </summary>
            public string Label { get; set; }

            public override string ToString()
            {
                return $"ValueLabel(Value = {Value}, Label = {Label})";
            }
        }

        public override string ToString()
        {
            return $"ExportSymbol(Name = {Name}, Data = {Data}, ExportType = {ExportType}, MissingData = {MissingData}, NumDecimalPlaces = {NumDecimalPlaces}, Width = {Width}, Transform = {Transform}, DataTags = {string.Join(", ", DataTags)}, ValuesLabels = {string.Join(", ", ValueLabels)})";
        }
    }
}
