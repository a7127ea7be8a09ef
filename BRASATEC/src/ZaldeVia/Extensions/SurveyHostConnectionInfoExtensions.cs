/*
 * Appends the project's script verification results for a remote account's admin path and graphics
 * path to the caller's error list.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;

namespace BRASATEC.ZaldeVia.Extensions
{
  internal static class SurveyHostConnectionInfoExtensions
	{
		public static void StudyVerify(this ISurveyHostConnectionInfo surveyHostConnectionInfo, ILighthouseProject lighthouseProject,
		  ErrorQueryResultList errorQueryResults)
		{
			// The admin path is checked before the graphics path, so its errors come first; each
			// label prefix tells which path produced them.
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(surveyHostConnectionInfo.AdminPath, "Remote Account -FTP Admin Path - ", true));
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(surveyHostConnectionInfo.GraphicsPath, "Remote Account -FTP Graphics Path - ", true));
		}
	}
}
