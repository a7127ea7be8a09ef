/*
 * Two handling choices; UserChoice is zero and so is the default value.
 */
namespace BRASATEC.LighthouseStudio.Core.ViewModels;

internal enum CategoricalVariableHandling
{
    UserChoice,
    AlwaysContinuous
}
