/*
 * Contracts shared by the designer wrappers: one starts design generation with a progress window,
 * the other receives attribute levels, rankings and labels.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IComProgressUser
    {
        void Start(CoCBCDesign2Lib.IProgressWindow oProgress); //for designs
    }

    public interface IAttInfoUser
    {
        void SetAttributeInfo(ref int[] alNumLevs, BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder[] aenumAPrioriRanking);
        /// <summary>
        /// Both CVA wrappers implement the two label methods as empty bodies.
        /// </summary>
        void SetAttributeLabels(ref string[] astrLabels);
        void SetLevelLabels(int lAtt, ref string[] astrLevelText);
    }
}
