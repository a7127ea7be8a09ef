/*
 * Groups an array of task models; Tasks is null until set.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class DesignVersionModel
    {
        public MaxDiffTaskModel[] Tasks { get; set; }
    }
}
