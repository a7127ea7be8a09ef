/*
 * Modal prompt for an import conflict that shows the study, source and translation text in
 * read-only boxes. Each button closes it with a result: OK for Import, Ignore for Skip and Cancel
 * for Abort. ApplyToAll captures the checkbox at that moment so the caller can reuse the choice.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	[ExcludeFromCodeCoverage]
	public partial class ImportLanguageConflictForm : Form {
		#region Constructors

		public ImportLanguageConflictForm() {
			InitializeComponent();
		}
		#endregion Constructors


		#region Properties

		/// <summary>
		/// These text properties are write-only; the caller sets them before showing the form.
		/// </summary>
		public string StudyText {
			set {
				txtStudy.Text = value;
			}
		}
		public string SourceText {
			set {
				txtSource.Text = value;
			}
		}
		public string TranslationText {
			set {
				txtTranslation.Text = value;
			}
		}

		public bool ApplyToAll {
			get;
			private set;
		}

		#endregion Properties


		#region Event Methods

		private void btAbort_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.ApplyToAll = ckApplyAll.Checked;
			this.Close();
		}

		private void btSkip_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Ignore;
			this.ApplyToAll = ckApplyAll.Checked;
			this.Close();
		}

		private void btImport_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.OK;
			this.ApplyToAll = ckApplyAll.Checked;
			this.Close();
		}

		#endregion Event Methods
	}
}
