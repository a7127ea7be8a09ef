/*
 * Shows every kind of modal dialog while an object describing it sits on top of
 * GlobalVariablesSingleton.JintActionForms. Each method pushes the object before showing and pops
 * it after the dialog returns, so nested dialogs stack in opening order. Forms and windows push
 * themselves, while file dialogs, folder dialogs and message boxes are represented by a
 * JintSystemDialogs wrapper holding a title and a kind name.
 */
using BRASATEC.LighthouseStudio.Classes.ApiProviders.Jint;
using AldeTix.Wcf.Interfaces;
using System;
using System.Windows;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using Microsoft.WindowsAPICodePack.Dialogs;
using AldeTix.Wcf.Classes;

namespace BRASATEC.LighthouseStudio.Modules
{
	public static class JintMethods
	{
		public const string DlgDefaultTitle = "Lighthouse Studio";

		public static DialogResult ShowDialog(IJintControlProviderForm form, IWin32Window parent = null)
		{
			GlobalVariablesSingleton.JintActionForms.Push(form);
			// A null parent selects the overload that takes no owner.
			var dialogResult = parent == null ? form.ShowDialog() : form.ShowDialog(parent);
			GlobalVariablesSingleton.JintActionForms.Pop();
			return dialogResult;
		}

		public static bool? ShowDialog(IJintControlProviderWindow form, System.Windows.Window parent = null)
		{
			GlobalVariablesSingleton.JintActionForms.Push(form);
			var dialogResult = parent == null ? form.ShowDialog() : form.ShowDialog(parent);
			GlobalVariablesSingleton.JintActionForms.Pop();
			return dialogResult;
		}

		public static DialogResult ShowDialog(FileDialog dialog, IWin32Window parent)
		{
			// The dialog's own title is recorded, and its ShowDialog method is passed in to be
			// called with the owner.
			return ShowSubDialog(new JintSystemDialogs(new JintFileDialog(dialog.Title, "FileDialog")), dialog.ShowDialog, parent);
		}

		public static CommonFileDialogResult ShowDialog(CommonFileDialog dialog, IntPtr handle)
		{
			return ShowSubDialog(new JintSystemDialogs(new JintFolderDialog(dialog.Title, "FolderDialog")), dialog.ShowDialog, handle);
		}

		public static DialogResult ShowMessageBox(IWin32Window parent = null, string text = null, string caption = DlgDefaultTitle, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Exclamation, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
		{
			// The caption doubles as the recorded title of the message box.
			return ShowSubDialog(new JintSystemDialogs(new JintMessageBox(caption, "MessageBox")), p => System.Windows.Forms.MessageBox.Show(p, text, caption, buttons, icon, defaultButton), parent);
		}

		/// <summary>
		/// Pushes the descriptor, runs the show function with the given owner, pops, and returns
		/// whatever the function returned.
		/// </summary>
		private static TResult ShowSubDialog<TResult, TParent>(JintSystemDialogs dialog, Func<TParent, TResult> func, TParent parent)
		{
			GlobalVariablesSingleton.JintActionForms.Push(dialog);
			var dialogResult = func(parent);
			GlobalVariablesSingleton.JintActionForms.Pop();
			return dialogResult;
		}
	}
}
