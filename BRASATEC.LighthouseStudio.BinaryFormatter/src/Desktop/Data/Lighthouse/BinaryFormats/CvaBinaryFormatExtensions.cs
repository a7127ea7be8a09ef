/*
 * Converts the binary CVA response coding enum to the analysis enum. ZeroCenter maps to
 * ZeroCentered and the other two members keep their names.
 */
using System;

using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    /// <summary>
    /// Maps CVA response coding from its binary form.
    /// </summary>
    public static class CvaBinaryFormatExtensions
    {
        public static CvaResponseCoding ToResponseCoding(this CvaResponseCodingBinaryFormatter bfCoding)
        {
            switch (bfCoding)
            {
                case CvaResponseCodingBinaryFormatter.None:
                    return CvaResponseCoding.None;
                case CvaResponseCodingBinaryFormatter.ZeroCenter:
                    return CvaResponseCoding.ZeroCentered;
                case CvaResponseCodingBinaryFormatter.Logit:
                    return CvaResponseCoding.Logit;
            }

            // Reached only by a value outside the three named members, such as an undefined number
            // cast to the enum.
            throw new NotImplementedException();
        }
    }
}
