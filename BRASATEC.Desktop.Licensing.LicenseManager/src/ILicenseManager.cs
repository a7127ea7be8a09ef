/*
 * Declares the license-manager contract, along with the enums and message texts it uses.
 * ProductCode members carry code strings in Description attributes, and LicensingMode members
 * carry text labels the same way, except MachineFloatingDevelopment and Plugin, which have none.
 * ILicenseManager builds on ILicensing's sign-in and license retrieval, adding licensing modes,
 * per-product checks and limits keyed by ProductCode and LicenseComponent.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager {

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using Abstractions.Models;
    using License = Abstractions.Models.License;

    /// <summary>
    /// Selects which limit to read. Among the LicenseInfo types here, Attributes and Levels are
    /// answered only by the conjoint GetSize, and Respondents only by the base GetSize.
    /// </summary>
    public enum LicenseComponent {
        General,
        Attributes,
        Levels,
        Respondents
    }

    /// <summary>
    /// Each member's Description attribute holds a code string that differs from the member name;
    /// for example, Cva carries "CVAWEBS". Reading it requires reflection over the attribute.
    /// </summary>
    public enum ProductCode {
        [Description("ACAWEBS")]
        Aca,

        [Description("ACAHBS")]
        AcaHb,

        [Description("ACBCWEBS")]
        Acbc,

        [Description("CBCWEBS")]
        Cbc,

        [Description("CBCEBS")]
        CbcEb,

        [Description("CBCHBS")]
        CbcHb,

        [Description("LCLS")]
        CbcLatentClass,

        [Description("CCEAS")]
        Ccea,

        [Description("SIMS")]
        ChoiceSimulator,

        [Description("CLIENTSIMBLDRS")]
        ChoiceSimulatorClientSimBuilder,

        [Description("CIWWEBS")]
        Ciw,

        [Description("CVAWEBS")]
        Cva,

        [Description("CVAHBS")]
        CvaHb,

        [Description("HBREGS")]
        HbReg,

        [Description("MXDWEBS")]
        MaxDiff,

        [Description("MBCS")]
        Mbc
    }

    /// <summary>
    /// Description text does not always match the member name: AcademicLab carries "Advanced
    /// Teaching", and the last two members have no Description.
    /// </summary>
    public enum LicensingMode {
        [Description("Standard")]
        Standard,

        [Description("Demo")]
        Demo,

        [Description("Advanced Teaching")]
        AcademicLab,

        [Description("Academic Research")]
        AcademicResearch,

        MachineFloatingDevelopment,

        Plugin
    }

    /// <summary>
    /// Fixed notice texts for academic-only and demonstration use.
    /// </summary>
    public static class LicenseRestrictionMessages {

        public const string AcademicRestrictionBasic = "This software is licensed for academic, non-commercial use only.";

        /// <summary>
        /// The parts are joined at compile time into one constant; each part starts with a space so
        /// the words stay separated.
        /// </summary>
        public const string AcademicRestrictionDetailed = "Use of this software and service is restricted to" +
            " non-commercial academic use (school-sponsored field study programs are allowed)." +
            " Students using this software/service must be enrolled in the accredited academic institution" +
            " to which the software/service is licensed at the time of use.  Faculty of the licensed institution" +
            " may use the software/service for non-commercial academic research projects subject to the license limitations.";

        public const string DemoRestriction = "This demonstration project is for non-commercial purposes only.";
    }

    public interface ILicenseManager : ILicensing {
        /// <summary>
        /// The modes the manager exposes; CurrentLicensingMode is a value of the same enum.
        /// </summary>
        IList<LicensingMode> LicensingModes { get; }

        /// <summary>
        /// Settable, so callers can switch the active mode.
        /// </summary>
        LicensingMode CurrentLicensingMode { get; set; }

        /// <summary>
        /// Returns the licenses that belong to the given mode.
        /// </summary>
        IList<License> GetLicensesForMode(LicensingMode licensingMode);

        bool IsProductLicensed(ProductCode productCode);

        /// <summary>
        /// Returns the size as text, the same kind of value the LicenseInfo constructors switch on.
        /// </summary>
        string GetLicenseSize(ProductCode productCode);

        /// <summary>
        /// Takes the same LicenseComponent values that LicenseInfo.GetSize switches on, and returns
        /// an int limit.
        /// </summary>
        int GetLicenseLimit(ProductCode productCode, LicenseComponent component);

        /// <summary>
        /// Asynchronous, so callers must await it before relying on refreshed license data.
        /// </summary>
        Task UpdateLicensesAsync();
    }

}
