/*
 * Adapts one JintSystemDialog to the IJintControlProviderForm interface, so the dialog can be
 * handled as a form whose single control is the dialog itself and whose name is the dialog's name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.LighthouseStudio.Classes.ApiProviders.Jint
{
    internal class JintSystemDialogs : IJintControlProviderForm
    {
        private readonly JintSystemDialog m_dialog;

        public JintSystemDialogs(JintSystemDialog dialog)
        {
            m_dialog = dialog;
        }

        /// <summary>
        /// Both ShowDialog overloads throw NotSupportedException, so this wrapper cannot be
        /// displayed itself.
        /// </summary>
        public DialogResult ShowDialog()
        {
            throw new System.NotSupportedException();
        }

        public DialogResult ShowDialog(IWin32Window parent)
        {
            throw new System.NotSupportedException();
        }

        public IEnumerable<IJintControl> GetControls()
        {
            yield return m_dialog;
        }

        public string Name
        {
            get
            {
                return m_dialog.Name;
            }
        }
    }
}
