/*
 * Splits an underscore-separated respondent design string into an exercise ID, a design ID and a
 * designer version.
 */
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class DesignInfoExtensions
    {
        public static void ParseRespDesignInfo(string designInfo, out string exerciseId, out string designId, out string designerVersion)
        {
            exerciseId = string.Empty;
            designId = string.Empty;
            designerVersion = string.Empty;

            var tmp = designInfo.Split('_'); // exerciseId_designId:	m2_1:			1 		
            // Two tokens carry no version, so the designer version is taken as 1.
            if (tmp.Length == 2)
            {
                exerciseId = tmp[0]; //m2
                designId = tmp[1];
                designerVersion = "1";
                return;
            }

            // designInfo when using BYOD design -> exerciseId_designId_designerVersion: m2_7_2:    1_1_2
            if (tmp.Length == 3)
            {
                exerciseId = tmp[0]; //m2
                designId = tmp[1];
                designerVersion = tmp[2];
                return;
            }

            // Four tokens mean the exercise ID itself holds one underscore, so its first two
            // tokens are joined again.
            if (tmp.Length == 4)
            {
                exerciseId = tmp[0] + "_" + tmp[1]; //cva_m2
                designId = tmp[2];
                designerVersion = tmp[3];
                return;
            }

            // Any other token count throws, for example the single token of an empty string or
            // five tokens.
            throw new Exception("The design info should have 2, 3 or 4 tokens.");
        }
    }
}
