/*
 * Two overloads fetch a version by index, one as an out int array and one as an object.
 */
using BRASATEC.Data.Conjoint.Design;

namespace BRASATEC.LighthouseStudio.Interfaces;

internal interface IProvideCbcVersion
{
    void GetVersion(int index, out int[] version);

    ConjointDesignVersion GetVersion(int index);
}
