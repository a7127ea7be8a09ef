using System.Collections.Generic;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;

namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Level values of an attribute, centered on their mean when asked, as the older engines read
    /// them.
    /// </summary>
    public static class H101_AttributeModelExtensions
    {
        public static IList<double> GetAttributeLevelValues(this IAttributeModel model, int iAttribute, bool bCentered)
        {
            BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel attributes = model;
            return attributes[iAttribute].GetLevelValues(bCentered);
        }
    }
}
