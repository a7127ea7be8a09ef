/*
 * ParseRespDesignInfo splits text on '_' into exercise ID, design ID and designer version, leaving
 * missing parts as "". For example, "12_3" gives "12", "3" and "", and any parts after the third
 * are ignored.
 */
using System;

using System.Windows;
using System.Xml.XPath;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class DesignHelpers
    {
        internal static void ParseRespDesignInfo(string designInfo, out string exerciseId, out string designId, out string designerVersion)
        {
            exerciseId = "";
            designId = "";
            designerVersion = "";
            string[] items = designInfo.Split('_');

            if (items.GetUpperBound(0) >= 0)
                exerciseId = items[0];

            if (items.GetUpperBound(0) >= 1)
                designId = items[1];

            if (items.GetUpperBound(0) >= 2)
                designerVersion = items[2];
        }      
    }
}
