/*
 * Lets the user pick two attributes by their summaries and stores the pair as an interaction in
 * the attribute model. Initialize must be called before the form is shown: it keeps the model, the
 * event aggregator and the target position, fills both drop-downs with the same summaries, and
 * preselects the pair being edited. OK is usable only for two different attributes. Pressing OK
 * refuses a pair already stored elsewhere, otherwise writes it at the edited position or appends
 * it, notifies subscribers and closes the dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Prism.Events;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Application.Conjoint.Attributes;

namespace BRASATEC.Desktop.WinForms.Data.Core
{
	/// <summary>
	/// Dialog that adds an interaction between two attributes, or edits the one at a given index.
	/// OK stores it in the model's interactions and publishes AttributeInteractionChangedEvent.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class InteractionForm : Form
	{
		private readonly ComboBox _cbAttribute1;
		private readonly ComboBox _cbAttribute2;
		private readonly Button _btOK;
		private IAttributeModel _attributeModel;
		private IEventAggregator _eventAggregator;
		/// <summary>
		/// -1 means a new interaction is appended; any other value is the position overwritten on
		/// OK.
		/// </summary>
		private int _index = -1;

		public InteractionForm()
		{
			_cbAttribute1 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 12), Width = 260, Name = "cbAttribute1" };
			_cbAttribute2 = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 44), Width = 260, Name = "cbAttribute2" };
			_btOK = new Button { Text = "OK", Location = new Point(214, 84), Name = "btOK" };
			var btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(295, 84), Name = "btCancel" };
			_btOK.Click += OK_Click;
			_cbAttribute1.SelectedIndexChanged += (s, e) => UpdateOK();
			_cbAttribute2.SelectedIndexChanged += (s, e) => UpdateOK();

			Controls.Add(new Label { Text = "Attribute 1:", AutoSize = true, Location = new Point(12, 15) });
			Controls.Add(new Label { Text = "Attribute 2:", AutoSize = true, Location = new Point(12, 47) });
			Controls.Add(_cbAttribute1);
			Controls.Add(_cbAttribute2);
			Controls.Add(_btOK);
			Controls.Add(btCancel);
			AcceptButton = _btOK;
			CancelButton = btCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Interaction";
			ClientSize = new Size(384, 120);
		}

		/// <summary>
		/// An index of -1 adds a new interaction; otherwise the interaction at that index is edited.
		/// </summary>
		public void Initialize(IAttributeModel attributeModel, IEventAggregator eventAggregator, int index)
		{
			_attributeModel = attributeModel;
			_eventAggregator = eventAggregator;
			_index = index;

			// Row i in each drop-down is attribute i, so a selected index is used directly as an
			// attribute index.
			var summaries = Enumerable.Range(0, attributeModel.Count).Select(attributeModel.GetAttributeSummary).ToArray();
			_cbAttribute1.Items.AddRange(summaries);
			_cbAttribute2.Items.AddRange(summaries);
			// An index outside the stored interactions leaves both drop-downs unselected, which
			// keeps OK disabled until two attributes are chosen.
			if (index >= 0 && index < attributeModel.Interactions.Count)
			{
				_cbAttribute1.SelectedIndex = attributeModel.Interactions[index].Attribute1;
				_cbAttribute2.SelectedIndex = attributeModel.Interactions[index].Attribute2;
			}
			UpdateOK();
		}

		private void UpdateOK()
		{
			// Example: attributes 2 and 2 disable OK, while 2 and 3 enable it.
			_btOK.Enabled = _cbAttribute1.SelectedIndex >= 0 && _cbAttribute2.SelectedIndex >= 0 && _cbAttribute1.SelectedIndex != _cbAttribute2.SelectedIndex;
		}

		private void OK_Click(object sender, EventArgs e)
		{
			var interaction = new AttributeInteraction(_cbAttribute1.SelectedIndex, _cbAttribute2.SelectedIndex);
			// A match at the position being edited is allowed, so re-saving an unchanged pair
			// works. Any other match keeps the dialog open after the message.
			int existing = _attributeModel.Interactions.IndexOf(interaction);
			if (existing >= 0 && existing != _index)
			{
				MessageBox.Show(this, "This interaction has already been specified.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (_index >= 0)
				_attributeModel.Interactions[_index] = interaction;
			else
				_attributeModel.Interactions.Add(interaction);
			// Published only after the model has changed. With no aggregator set, this step is
			// skipped.
			_eventAggregator?.GetEvent<AttributeInteractionChangedEvent>().Publish();
			// Setting DialogResult closes a modal form and returns OK to the caller.
			DialogResult = DialogResult.OK;
		}
	}
}
