/*
 * Collects verification messages, then either finishes or clears the log.
 */
namespace Shared
{
	public interface IVerifyResultsLog
	{
		void AppendVerifyMessage(string strMessage);

		void Finish();

		void ClearLog();
	}
}
