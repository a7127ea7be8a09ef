/*
 * Declares preview preparation taking an optional dependency map that defaults to null.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

public interface ISupportSurveyPreviewMode
{
    void PrepareForPreview(IDictionary<string, object> dependencies = null);
}
