/*
 * Wraps CoCVADummyDesigner so that single CVA tasks can be built one at a time for preview through
 * IAttInfoUser, with no unlock handshake like the one CvaDesigner performs. Callers set attribute
 * info and prohibitions first, then call CreateTask for each task, which fills the caller's array.
 */
#region "Imports"
using System;
using Interop.Design.Cva.CoCvaDesign;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaDesignerPreview : IAttInfoUser
    {

        #region "Class Variables"
        /// <summary>
        /// Created in the constructor; every method delegates to it.
        /// </summary>
        private CoCVADummyDesigner m_oCoCVADesignerPreview = null;
        #endregion

        #region "Class Functions"
        public void SetAttributeInfo(ref int[] alNumLevs, AttributeRankOrder[] aenumAPrioriRanking)
        {
            // GetUpperBound(0) + 1 equals Length for this one-dimensional array; an empty array
            // gives -1 + 1 = 0 and the loop does not run. Values matching no case stay at the
            // default ENUM_RANK_ORDERING value.
            ENUM_RANK_ORDERING[] aenumTempAPrioriRanking = new ENUM_RANK_ORDERING[aenumAPrioriRanking.GetUpperBound(0) + 1];
            for (int i = 0; i <= aenumAPrioriRanking.GetUpperBound(0); i++)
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
            this.m_oCoCVADesignerPreview.SetAttributeInfo(ref alNumLevs, ref aenumTempAPrioriRanking);
        }

        public void SetAttributeLabels(ref string[] astrLabels)
        {
            //not implemented for CVA
        }

        public void SetLevelLabels(int lAtt, ref string[] astrLevelText)
        {
            //not implemented for CVA
        }

        public void AddNullLevelProhibitions(int lMinAllowed, int lMaxAllowed, ref int[] alAttLevs)
        {
            // The limits and level list are forwarded unchanged to the dummy designer's
            // group-prohibition call.
            this.m_oCoCVADesignerPreview.AddGroupProhibition(lMinAllowed, lMaxAllowed, ref alAttLevs);
        }

        public void AddProhibition(int lNumAtts, int lNumConcepts, ref int[] alProhibition)
        {
            this.m_oCoCVADesignerPreview.AddProhibition(lNumAtts, lNumConcepts, ref alProhibition);
        }

        public void CreateTask(ECvaWebTaskType.Enum enumTaskType, bool bThrowOutObviousTasks, ref int[] alTask)
        {
            // CTT_INVALID is only a starting value; every branch below assigns a type, so anything
            // other than SINGLE ends up as CTT_PAIRWISE.
            ENUM_CVA_TASK_TYPE enumTaskType1 = ENUM_CVA_TASK_TYPE.CTT_INVALID;

            if (enumTaskType == ECvaWebTaskType.Enum.PAIRWISE)
            {
                enumTaskType1 = ENUM_CVA_TASK_TYPE.CTT_PAIRWISE;
            }
            else if (enumTaskType == ECvaWebTaskType.Enum.SINGLE)
            {
                enumTaskType1 = ENUM_CVA_TASK_TYPE.CTT_SINGLE_CONCEPT;
            }
            else
            {
                enumTaskType1 = ENUM_CVA_TASK_TYPE.CTT_PAIRWISE;
            }

            // alTask goes by ref and receives the task the dummy designer builds.
            this.m_oCoCVADesignerPreview.CreateTask(enumTaskType1, bThrowOutObviousTasks, ref alTask);
        }
        #endregion

        /// <summary>
        /// No unlock step is done here; the dummy designer is created directly.
        /// </summary>
        public CvaDesignerPreview()
        {
            this.m_oCoCVADesignerPreview = new CoCVADummyDesigner();
        }

        ~CvaDesignerPreview()
        {
            this.m_oCoCVADesignerPreview = null;
        }
    }
}
