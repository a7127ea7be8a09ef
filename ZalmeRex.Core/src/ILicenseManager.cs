/*
 * Declares the licensing contract that other code depends on. It covers per-product licensed
 * flags, attribute and level limits, the available and current licensing modes, and calls to
 * refresh, clear or query licenses. Implementations also carry the ILicensing members and must be
 * disposed. The enums name the products with their code strings, the parts a license size can
 * cover, and the modes with display text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using License = BRASATEC.Desktop.Licensing.Abstractions.Models.License;
using BRASATEC.Desktop.Licensing.LicenseManager;

namespace ZalmeRex.Core
{
	public interface ILicenseManager : ILicensing, IDisposable
	{
		void ClearCachedLicenses();
		int CiwSize { get; }
		int CvaHbSize { get; }
		bool IsAcademic { get; }
		bool IsAcaHbLicensed { get; }
		bool IsAcaLicensed { get; }
		bool IsAcbcLicensed { get; }
		bool IsCbcAdm { get; }
		bool IsCbcHbLicensed { get; }
		bool IsCbcLcLicensed { get; }
		bool IsCbcLicensed { get; }
		bool IsCiWUnlimited { get; }
		bool IsCvaHbLicensed { get; }
		bool IsCvaLicensed { get; }
		bool IsDemo { get; }
		bool IsLicensed { get; }
		bool IsMaxDiffLicensed { get; }
		bool IsResearch { get; }
		int MaxAcaAttributes { get; }
		int MaxAcaLevels { get; }
		int MaxAcbcAttributes { get; }
		int MaxAcbcLevels { get; }
		int MaxCbcAttributes { get; }
		int MaxCbcLevels { get; }
		int MaxCvaAttributes { get; }
		int MaxCvaLevels { get; }
		int MaxDiffSize { get; }
		IList<LicensingMode> LicensingModes { get; }
		LicensingMode CurrentLicensingMode { get; set; }
		int NextCiwSize { get; }
		Task UpdateLicenses();
		IList<License> GetLicensesForMode(LicensingMode licensingMode);
	}

	/// <summary>
	/// Members take implicit values from 0 upward in declaration order, so inserting or reordering
	/// members changes their numbers; each Description attribute holds the product's code string.
	/// </summary>
	public enum ProductCode
	{
		[Description("ACAWEBS")]
		Aca,
		[Description("ACAHBS")]
		AcaHb,
		[Description("ACBCWEBS")]
		Acbc,
		[Description("CBCWEBS")]
		Cbc,
		[Description("CBCHBS")]
		CbcHb,
		[Description("LCLS")]
		CbcLatentClass,
		[Description("CVAWEBS")]
		Cva,
		[Description("CVAHBS")]
		CvaHb,
		[Description("MXDWEBS")]
		MaxDiff,
		[Description("CIWWEBS")]
		Ciw,
		[Description("SIMS")]
		ChoiceSimulator,
		[Description("CLIENTSIMBLDRS")]
		ChoiceSimulatorClientSim
	}

	public enum LicenseSizeComponent
	{
		General,
		Attributes,
		Levels,
	}

	public enum LicensingMode
	{
		[Description("Standard")]
		Standard,
		[Description("Demo")]
		Demo,
		[Description("Academic Lab")]
		AcademicLab,
		[Description("Academic Research")]
		AcademicResearch
	}
}
