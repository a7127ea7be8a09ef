/*
 * Describes one uploadable symbol: its name, upload and accumulate types, verifier and owner. It
 * also holds the delegates and argument array used to turn it into export symbols and value
 * labels. Equality covers the descriptive fields and the argument array but not the two delegates.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// UploadSymbol
    /// </summary>
    public class UploadSymbol : System.IEquatable<UploadSymbol>
    {
        /// <summary>
        /// SymbolUse
        /// </summary>
        public SymbolUsageContext SymbolUse { get; set; }

        private string _accumulateType;
        /// <summary>
        /// AccumulateType
        /// </summary>
        public string AccumulateType
        {
            // Falls back to UploadType until a value is set; assigning null restores that
            // fallback.
            get { return _accumulateType ?? UploadType; }
            set { _accumulateType = value; }
        }

        /// <summary>
        /// UploadType
        /// </summary>
        public string UploadType { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Verifier
        /// </summary>
        public IFieldVerifier Verifier { get; set; }

        /// <summary>
        /// IsGeneratable
        /// </summary>
        public bool IsGeneratable { get; set; }

        /// <summary>
        /// Owner
        /// </summary>
        public IDataOwner Owner { get; set; }

        /// <summary>
        /// ToExportSymbolArgs
        /// </summary>
        public object[] ToExportSymbolArgs { get; set; }

        /// <summary>
        /// ToExportSymbols
        /// </summary>
        public System.Func<ICreateExportSymbols, RecodeMap, object[], IList<ExportSymbol>> ToExportSymbols { get; set; }

        /// <summary>
        /// ToValueLabels
        /// </summary>
        public System.Func<ICreateExportSymbols, RecodeMap, object[], IList<ExportSymbol.ValueLabel>> ToValueLabels { get; set; }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "UploadSymbol(Name={0}, UploadType={1}, Owner={2})",
                Name, UploadType, Owner
            );
        }

        /// <summary>
        /// Equals
        /// </summary>
        public bool Equals(UploadSymbol other)
        {
            if (other == null)
            {
                return false;
            }

            // AccumulateType is compared through its getter, so an unset value equals one set to
            // the same UploadType. Verifier and Owner are compared by reference.
            if (SymbolUse != other.SymbolUse ||
                AccumulateType != other.AccumulateType ||
                UploadType != other.UploadType ||
                Name != other.Name ||
                IsGeneratable != other.IsGeneratable ||
                Verifier != other.Verifier ||
                Owner != other.Owner)
            {
                return false;
            }

            // Two null argument arrays count as equal; one null and one non-null do not.
            if (ToExportSymbolArgs == null && other.ToExportSymbolArgs == null)
            {
                return true;
            }
            if (ToExportSymbolArgs == null || other.ToExportSymbolArgs == null)
            {
                return false;
            }
            // The arrays are compared element by element in order using each element's Equals, so
            // separate arrays with the same contents match.
            return ToExportSymbolArgs.SequenceEqual(other.ToExportSymbolArgs);
        }
    }
}
