using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

// Project-level pass for the accessibility checker.
//
// This class scans all authored HTML snippets in the study for accessibility
// issues using the checks in AccessibilityVerifier, and returns them as
// ErrorQueryResults so they flow into the standard verifier window.
public class AccessibilityProjectVerifier : ISupportErrorQueries {
	private const string SurveySettingsPrefix = "Survey Settings - ";

	public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null) {
		var results = new ErrorQueryResultList();

		// Get the project from dependencies
		ILighthouseProject project = null;
		if (dependencies != null && dependencies.TryGetValue("LighthouseProject", out var projectObj)) {
			project = projectObj as ILighthouseProject;
		}

		if (!AccessibilityVerifier.IsEnabled || project == null) {
			return results;
		}

		// Browser title check - uses FormatSettings.BrowserTitle from the project
		if (project.FormatSettings != null) {
			results.AddRange(
				AccessibilityVerifier.VerifyBrowserTitle(
					project.FormatSettings.BrowserTitle,
					SurveySettingsPrefix
				)
			);
		}

		// Walk all "Html"-language text nodes in the study (authored HTML snippets)
		var visitor = new SpellCheckerStudyTextVisitor();
		visitor.VisitNodesRecursively(project);

		// Only non-blank HTML nodes are checked. Each issue is prefixed with the node Id so it can
		// be found.
		foreach (var node in visitor.Texts.Where(n => IsAuthoredHtml(n))) {
			results.AddRange(
				AccessibilityVerifier.VerifyAuthoredHtml(node.Value, node.Id + " - ")
			);
		}

		return results;
	}

	private static bool IsAuthoredHtml(ProjectTextNode node) {
		return node != null
			&& node.Language == SyntaxLanguage.Html
			&& !string.IsNullOrWhiteSpace(node.Value);
	}
}
