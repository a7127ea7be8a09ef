/*
 * Obsolete-marked receiver of attribute level counts, rank orders and labels; its ref arrays may
 * be replaced by the implementation.
 */
using System;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Interfaces
{
    [Obsolete("Figure out a better way")]
    public interface IAttInfoUser
    {
        void SetAttributeInfo(ref int[] levelCounts, AttributeRankOrder[] attributeRankOrders);
        void SetAttributeLabels(ref string[] attributeLabels);
        void SetLevelLabels(int att, ref string[] levelLabels);
    }
}
