namespace BRASATEC.Data.Conjoint
{
    /// <summary>
    /// Labels of attributes and their levels, by 0-based index.
    /// </summary>
    public interface IAttributeInfo
    {
        int AttributeCount { get; }

        string GetAttributeLabel(int iAttribute);

        string GetAttributeLevelLabel(int iAttribute, int iLevel);
    }

    /// <summary>
    /// The attributes of a study: their level counts, labels and coding.
    /// </summary>
    public interface IAttributeModel : IAttributeInfo
    {
        int GetAttributeLevelCount(int iAttribute);

        AttributeCodingMethod GetAttributeCodingMethod(int iAttribute);
    }
}
