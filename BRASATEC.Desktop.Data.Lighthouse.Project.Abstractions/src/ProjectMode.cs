/*
 * The modes a project can be in; NotLoaded, as the first member, is the enum's default value.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public enum ProjectMode
    {
        NotLoaded,
        Normal,
        Preview,
        AcbcTestDesign,
        AnalysisOnly,
        Tools,
        Brief,
        SPSS,
        Online,
        Stub,
        Survey,
        Writer,
        CATScenario,
        EndUser,
        Test
    }
}
