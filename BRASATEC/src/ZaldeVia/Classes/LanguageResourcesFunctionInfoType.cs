namespace BRASATEC.ZaldeVia.Classes
{
    public enum LanguageResourcesFunctionInfoType
    {
        CalvaVel,
        List,
        DataGeneratorScript,
        DataGeneratorPerlOnlyScript,
        AuthoringVariables
    }
}
