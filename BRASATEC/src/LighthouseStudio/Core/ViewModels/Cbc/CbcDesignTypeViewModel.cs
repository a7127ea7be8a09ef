/*
 * Pairs a display name with a CbcDesignType value; it is a plain data holder with no behavior of
 * its own.
 */
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Windows;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcDesignTypeViewModel
    {
        public string Name { get; set; }
        public CbcDesignType DesignType { get; set; }
    }
}
