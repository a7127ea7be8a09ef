/*
 * Wraps a COM choice-based design engine. The constructor creates the engine and must complete a
 * two-stage unlock exchange before the object is usable. Most public methods forward straight to
 * that engine instance. SetDesignParameters first translates the managed design-type and
 * task-generation enums into the engine's own enums.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;

namespace     BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Core CBC designer wrapper class.
	/// </summary>
	public class CbcDesigner : IComProgressUser, IAttInfoUser, IProvideCbcVersion
	{
		/// <summary>
		/// Assigned in the constructor before the unlock exchange; if any unlock step fails, the
		/// constructor throws and no usable wrapper reaches the caller.
		/// </summary>
		private Interop.Design.Cbc.CoCbcDesign2.CBCDesigner2 m_oCoCBCDesigner = null;

		/// <summary>
		/// Calls the same engine method as CreateDesign, so either entry point starts design
		/// generation.
		/// </summary>
		public void Start(Interop.Design.Cbc.CoCbcDesign2.IProgressWindow oProgress)
		{
			this.m_oCoCBCDesigner.CreateDesign(oProgress);
		}

		public void SetAttributeInfo(ref int[] alNumLevs, AttributeRankOrder[] aenumAPrioriRanking)
		{
			// The engine receives a local copy of the reference, so if it reassigns its ref
			// parameter, the caller's alNumLevs variable is left unchanged; element writes still
			// reach the shared array.
			int[] data = alNumLevs;
			this.m_oCoCBCDesigner.SetAttributeInfo(ref data);
		}

		public void SetAttributeLabels(ref string[] astrLabels)
		{
		}

		public void SetLevelLabels(int lAtt, ref string[] astrLevelLabels)
		{
		}

		public int GetDesignerVersion()
		{
			return this.m_oCoCBCDesigner.GetDesignerVersion();
		}

		public void Reset()
		{
			this.m_oCoCBCDesigner.Reset();
		}

		public void SetDesignParameters(int lDesignSeed, int lNumberOfVersions, int lNumTasks, int lNumConceptsPerTask, ECbcDesignType.Enum enumDesignMethod, ETaskGenerationMethod.Enum enumGenMethod)
		{
			// Both values start invalid and are overwritten by whichever branch matches.
			Interop.Design.Cbc.CoCbcDesign2.ENUM_DESIGN_METHOD eDM = Interop.Design.Cbc.CoCbcDesign2.ENUM_DESIGN_METHOD.DM_INVALID;
			Interop.Design.Cbc.CoCbcDesign2.ENUM_TASK_GEN_METHOD eTGM = Interop.Design.Cbc.CoCbcDesign2.ENUM_TASK_GEN_METHOD.TGM_INVALID;
			if (enumDesignMethod == ECbcDesignType.Enum.STANDARD)
			{
				eDM = Interop.Design.Cbc.CoCbcDesign2.ENUM_DESIGN_METHOD.DM_STANDARD;
			}
			else if (enumDesignMethod == ECbcDesignType.Enum.ALT_SPECIFIC)
			{
				eDM = Interop.Design.Cbc.CoCbcDesign2.ENUM_DESIGN_METHOD.DM_ALTERNATIVE_SPECIFIC;
			}
			else if (enumDesignMethod == ECbcDesignType.Enum.PARTIAL_PROFILE)
			{
				eDM = Interop.Design.Cbc.CoCbcDesign2.ENUM_DESIGN_METHOD.DM_PARTIAL_PROFILE;
			}
			else
			{
				// Any unrecognised design type falls back to the standard method rather than
				// staying invalid.
				eDM = Interop.Design.Cbc.CoCbcDesign2.ENUM_DESIGN_METHOD.DM_STANDARD;
			}
			// Unlike the design method, there is no fallback here: a generation method matching
			// none of the four branches reaches the engine as TGM_INVALID.
			if (enumGenMethod == ETaskGenerationMethod.Enum.COMPLETE_ENUMERATION)
			{
				eTGM = Interop.Design.Cbc.CoCbcDesign2.ENUM_TASK_GEN_METHOD.TGM_COMPLETE_ENUMERATION;
			}
			else if (enumGenMethod == ETaskGenerationMethod.Enum.SHORTCUT)
			{
				eTGM = Interop.Design.Cbc.CoCbcDesign2.ENUM_TASK_GEN_METHOD.TGM_SHORTCUT;
			}
			else if (enumGenMethod == ETaskGenerationMethod.Enum.RANDOM)
			{
				eTGM = Interop.Design.Cbc.CoCbcDesign2.ENUM_TASK_GEN_METHOD.TGM_RANDOM;
			}
			else if (enumGenMethod == ETaskGenerationMethod.Enum.BALANCED_OVERLAP)
			{
				eTGM = Interop.Design.Cbc.CoCbcDesign2.ENUM_TASK_GEN_METHOD.TGM_BALANCED_OVERLAP;
			}
			this.m_oCoCBCDesigner.SetDesignParameters(lDesignSeed, lNumberOfVersions, lNumTasks, lNumConceptsPerTask, eDM, eTGM);
		}

		public void SetPartialProfileParameters(int lStartAttrib, int lEndAttrib, int lNumAttribsPerConcept)
		{
			this.m_oCoCBCDesigner.SetPartialProfileParameters(lStartAttrib, lEndAttrib, lNumAttribsPerConcept);
		}

		public void SetNoOverlapAttribute(int lAttrib)
		{
			this.m_oCoCBCDesigner.SetNoOverlapAttribute(lAttrib);
		}

		public void AddNullLevelProhibitions(int lMinAllowed, int lMaxAllowed, ref int[] alAttLevs)
		{
			// Forwarded as a group prohibition bounded by the minimum and maximum allowed counts.
			this.m_oCoCBCDesigner.AddGroupProhibition(lMinAllowed, lMaxAllowed, ref alAttLevs);
		}

		public void AddProhibition(int lNumAtts, int lNumConcepts, ref int[] alProhibition)
		{
			this.m_oCoCBCDesigner.AddProhibition(lNumAtts, lNumConcepts, ref alProhibition);
		}

		public void CreateDesign(Interop.Design.Cbc.CoCbcDesign2.IProgressWindow oProgress)
		{
			this.m_oCoCBCDesigner.CreateDesign(oProgress);
		}

		public void GetVersion(int lVersion, out int[] alVersion)
		{
			// A ref argument must be definitely assigned, so the out parameter is set to null
			// before the engine fills it.
			alVersion = null;
			this.m_oCoCBCDesigner.GetVersion(lVersion, ref alVersion);
		}

		public CbcDesigner()
		{
			const int NUM_PRIMES = 3;
			const int NUM_PAIRS = 4;
			const int UNLOCK_PRIME_PLACEHOLDER = 0;
			// A three-by-four table handed to the unlock module to seed its key generation.
			int[,] aalPrimes = new int[NUM_PRIMES, NUM_PAIRS]
			{
				{ UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER }
				, { UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER }
				, { UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER, UNLOCK_PRIME_PLACEHOLDER }
			};
			// Starts null; the unlock module and the engine fill and rewrite this one array in
			// turn across every handshake step.
			int[] alClientGreeting = null;
			BRASATEC.Desktop.Legacy.Licensing.UnlockModule oUnlockModule = new BRASATEC.Desktop.Legacy.Licensing.UnlockModule();

			oUnlockModule.SetPrimes(aalPrimes);
			oUnlockModule.GenerateClientUnlockAKey(ref alClientGreeting);

			this.m_oCoCBCDesigner = new Interop.Design.Cbc.CoCbcDesign2.CBCDesigner2();
			// Casting the runtime wrapper queries the same COM object for its unlock interface,
			// which throws InvalidCastException if the object does not support it.
			Interop.Legacy.BRASATECUnlockModule.CoBRASATECUnlockModule objUnlock = (Interop.Legacy.BRASATECUnlockModule.CoBRASATECUnlockModule)this.m_oCoCBCDesigner;
			bool bRet = false;

			// The order is: send key A, verify the engine's reply written back into the array,
			// then send key B. Each failure throws the same message, so callers cannot tell which
			// stage failed.
			if ((bRet = objUnlock.UnlockA(ref alClientGreeting)) == true)
			{
				if ((bRet = oUnlockModule.VerifyServerUnlockAKey(alClientGreeting)) == true)
				{
					oUnlockModule.GenerateClientUnlockBKey(ref alClientGreeting);
					if ((bRet = objUnlock.UnlockB(ref alClientGreeting)) != true)
					{
						throw new Exception("The CBC Designer 2 could not be unlocked.");
					}
				}
				else
				{
					throw new Exception("The CBC Designer 2 could not be unlocked.");
				}
			}
			else
			{
				throw new Exception("The CBC Designer 2 could not be unlocked.");
			}
		}

		~CbcDesigner()
		{
			// Only clears the field; no explicit COM release is made here.
			this.m_oCoCBCDesigner = null;
		}

	}
} // end of namespace BRASATEC.ZaldeVia.Classes
