/*
 * Wraps the CoCVADesigner COM component so that CVA designs can be built through the
 * IComProgressUser and IAttInfoUser interfaces. The constructor must finish a two-step unlock
 * handshake with UnlockModule before any other member can be used, and it throws if any step
 * fails. Callers then pass attribute levels and rankings, design parameters and prohibitions, run
 * Start or CreateDesign, and read each version back with GetVersion. DesignGenerated holds the
 * result of Start and is cleared by Reset and by the constructor.
 */
#region "Imports"
using System;
using Interop.Design.Cva.CoCvaDesign;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaDesigner : Interfaces.IComProgressUser, IAttInfoUser
    {

        #region "Class Variables"

        /// <summary>
        /// Value written into every cell of the table that the constructor hands to
        /// UnlockModule.SetPrimes.
        /// </summary>
        private const int UNLOCK_PRIME_PLACEHOLDER = 0;

        /// <summary>
        /// Every public member delegates to this COM designer; it is assigned in the constructor
        /// before the unlock calls run.
        /// </summary>
        private CoCVADesigner m_oCoCVADesigner = null;

        #endregion

        #region "Class Functions"

        public void Start(Interop.Design.Cbc.CoCbcDesign2.IProgressWindow oProgress)
        {
            // Casts the CBC progress window to the CVA interface the component expects, and stores
            // whether CreateDesign reported success.
            this.DesignGenerated = this.m_oCoCVADesigner.CreateDesign((Interop.Design.Cva.CoCvaDesign.IProgressWindow)oProgress);
        }

        public void SetAttributeInfo(ref int[] alNumLevs, AttributeRankOrder[] aenumAPrioriRanking)
        {
            // Converts each ranking into the component's ENUM_RANK_ORDERING at the same index,
            // e.g. [BestToWorst, None] becomes [RO_BEST_TO_WORST, RO_NONE]; a value matching none
            // of the three cases stays at the default ENUM_RANK_ORDERING value.
            ENUM_RANK_ORDERING[] aenumTempAPrioriRanking = new ENUM_RANK_ORDERING[aenumAPrioriRanking.Length];
            for (int i = 0; i < aenumAPrioriRanking.Length; i++)
            {
                switch (aenumAPrioriRanking[i])
                {
                    case AttributeRankOrder.None:
                        aenumTempAPrioriRanking[i] = ENUM_RANK_ORDERING.RO_NONE;
                        break;
                    case AttributeRankOrder.BestToWorst:
                        aenumTempAPrioriRanking[i] = ENUM_RANK_ORDERING.RO_BEST_TO_WORST;
                        break;
                    case AttributeRankOrder.WorstToBest:
                        aenumTempAPrioriRanking[i] = ENUM_RANK_ORDERING.RO_WORST_TO_BEST;
                        break;
                }
            }
            // Both arrays go by ref, so the component can write back into the caller's alNumLevs
            // reference.
            this.m_oCoCVADesigner.SetAttributeInfo(ref alNumLevs, ref aenumTempAPrioriRanking);
        }

        public void SetAttributeLabels(ref string[] astrLabels)
        {
            //not implemented for CVA
        }

        public void SetLevelLabels(int lAtt, ref string[] astrLevelText)
        {
            //not implemented for CVA
        }

        public bool DesignGenerated
        {
            get;
            private set;
        }
        
        public int GetDesignerVersion()
        {
            return this.m_oCoCVADesigner.GetDesignerVersion();
        }

        /// <summary>
        /// Clears the flag before resetting the component, so DesignGenerated reads false until the
        /// next Start.
        /// </summary>
        public void Reset()
        {
            this.DesignGenerated = false;
            this.m_oCoCVADesigner.Reset();
        }

        public void SetDesignParameters(CCVADesignParams oParams)
        {
            ENUM_CVA_TASK_TYPE enumTaskType;

            // Each pool size is a count times its multiplier; for example, NumTasks 10 with
            // TaskPoolMultiplier 3 gives lNumSuperVersions 30.
            int lNumSuperVersions = oParams.NumTasks * oParams.TaskPoolMultiplier;
            int lNumSuperTasks = oParams.NumVersions * oParams.VersionPoolMultiplier;

            // Any task type other than SINGLE, including values not listed here, maps to
            // CTT_PAIRWISE.
            switch (oParams.TaskType)
            {
                case Modules.ECvaWebTaskType.Enum.PAIRWISE:
                    enumTaskType = ENUM_CVA_TASK_TYPE.CTT_PAIRWISE;
                    break;
                case Modules.ECvaWebTaskType.Enum.SINGLE:
                    enumTaskType = ENUM_CVA_TASK_TYPE.CTT_SINGLE_CONCEPT;
                    break;
                default:
                    enumTaskType = ENUM_CVA_TASK_TYPE.CTT_PAIRWISE;
                    break;
            }
            // Arguments follow the component's order: versions, tasks, task type, the two pool
            // sizes, the obvious-task flag and the seed.
            this.m_oCoCVADesigner.SetDesignParameters((int)oParams.NumVersions, (int)oParams.NumTasks, enumTaskType, lNumSuperTasks, lNumSuperVersions, oParams.ThrowOutObviousTasks, (int)oParams.DesignSeed);
        }

        /// <summary>
        /// The null-level limits and level list are forwarded unchanged to the component's
        /// group-prohibition call.
        /// </summary>
        public void AddNullLevelProhibitions(int lMinAllowed, int lMaxAllowed, ref int[] alAttLevs)
        {
            this.m_oCoCVADesigner.AddGroupProhibition(lMinAllowed, lMaxAllowed, ref alAttLevs);
        }

        public void AddProhibition(int lNumAtts, int lNumConcepts, ref int[] alProhibition)
        {
            this.m_oCoCVADesigner.AddProhibition(lNumAtts, lNumConcepts, ref alProhibition);
        }

        /// <summary>
        /// Unlike Start, this discards the component's return value, so DesignGenerated keeps
        /// whatever value it had before.
        /// </summary>
        public void CreateDesign(Interop.Design.Cva.CoCvaDesign.IProgressWindow oProgress)
        {
            this.m_oCoCVADesigner.CreateDesign(oProgress);
        }

        public void GetVersion(int lVersion, ref int[] alVersion)
        {
            this.m_oCoCVADesigner.GetVersion(lVersion, ref alVersion);
        }

        #endregion

        /// <summary>
        /// Runs the handshake in a fixed order: prime table, client A key, UnlockA on the designer,
        /// server check of the returned key, client B key, then UnlockB. Each step passes alKey by
        /// ref, so later steps see what earlier ones wrote. A false result at any step throws the
        /// same exception and no instance is returned.
        /// </summary>
        public CvaDesigner()
        {
            //Unlock the designer
            UnlockModule BRASATECUnlockModule = new UnlockModule();

            // Three rows of four cells, all set to UNLOCK_PRIME_PLACEHOLDER, which are given to
            // SetPrimes before any key is generated.
            int[,] TwoDArrayArray = new int[3, 4];
            TwoDArrayArray[0, 0] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[0, 1] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[0, 2] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[0, 3] = UNLOCK_PRIME_PLACEHOLDER;

            TwoDArrayArray[1, 0] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[1, 1] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[1, 2] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[1, 3] = UNLOCK_PRIME_PLACEHOLDER;

            TwoDArrayArray[2, 0] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[2, 1] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[2, 2] = UNLOCK_PRIME_PLACEHOLDER;
            TwoDArrayArray[2, 3] = UNLOCK_PRIME_PLACEHOLDER;

            BRASATECUnlockModule.SetPrimes(TwoDArrayArray);

            //Start with no key
            int[] alKey = null;

            //Generate the client key
            BRASATECUnlockModule.GenerateClientUnlockAKey(ref alKey);

            //Initialize and get a reference to the BRASATEC Unlock Module Object
            this.m_oCoCVADesigner = new CoCVADesigner();
            // The designer object itself is cast to the unlock interface; on a COM wrapper this
            // cast throws InvalidCastException if the object does not expose that interface.
            Interop.Legacy.BRASATECUnlockModule.CoBRASATECUnlockModule oLocalUnlock = (Interop.Legacy.BRASATECUnlockModule.CoBRASATECUnlockModule)this.m_oCoCVADesigner;

            //Unlock the designer
            if (oLocalUnlock.UnlockA(ref alKey))
            {
                // alKey now holds what UnlockA wrote back, and that is the value being verified.
                if (BRASATECUnlockModule.VerifyServerUnlockAKey(alKey))
                {
                    // The B key overwrites alKey in place before it is handed to UnlockB.
                    BRASATECUnlockModule.GenerateClientUnlockBKey(ref alKey);
                    if (!(oLocalUnlock.UnlockB(ref alKey)))
                    {
                        throw new Exception("The CVA Designer could not be unlocked.");
                    }
                }
                else
                {
                    throw new Exception("The CVA Designer could not be unlocked.");
                }
            }
            else
            {
                throw new Exception("The CVA Designer could not be unlocked.");
            }

            // Reached only after both unlock steps have succeeded.
            this.DesignGenerated = false;
        }

        /// <summary>
        /// Drops this object's reference to the COM designer when it is finalized; it does not call
        /// Reset first.
        /// </summary>
        ~CvaDesigner()
        {
            this.m_oCoCVADesigner = null;
        }

    }
}
