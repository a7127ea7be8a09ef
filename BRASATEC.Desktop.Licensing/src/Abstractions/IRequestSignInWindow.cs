/*
 * A sign-in dialog used in this order: call Initialize, then ShowModal, then read CallbackData.
 */
namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public interface IRequestSignInWindow
	{
		string CallbackData { get; }
		void Initialize(string redirectUri, string startUri);
		void ShowModal();
	}
}
