using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Licensing;
using Xunit;

namespace WinForms.Tests
{
    public class RequestSignInFormTests
    {
        [Fact]
        public void WithoutBrowserRuntimeFormReportsErrorAndClosesWithoutCallback()
        {
            // No browser runtime on this machine: the browser control's environment cannot be
            // created, so the form shows its error box (closed here as a user would) and closes.
            string errorCaption = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var errorBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Sign In Error");
                    if (errorBox != null)
                    {
                        errorCaption = errorBox.Text;
                        errorBox.Close();
                    }
                };
                timer.Start();

                var form = new RequestSignInForm();
                form.Initialize("http://127.0.0.1:1/callback", "http://127.0.0.1:1/start");
                form.ShowModal();

                Assert.Equal("Sign In Error", errorCaption);
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
                Assert.Null(form.CallbackData);
            }
        }
    }
}
