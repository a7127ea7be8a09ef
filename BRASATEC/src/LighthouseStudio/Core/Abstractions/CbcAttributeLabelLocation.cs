/*
 * Two label positions numbered from 1, so the default value zero matches neither.
 */
namespace LighthouseStudio.Core.Abstractions;

public enum CbcAttributeLabelLocation
{
    Left = 1,
    Inside = 2,
}
