using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// Panel that lets the author start a new predefined list or pick an existing one from the list
	/// manager. It edits a copy of the chosen list. QueryListChange lets the host veto a switch
	/// before it happens, and ListChange reports the switch once it is done.
	/// </summary>
	public class QuestionListManager : UserControl
	{
        private string m_strListName = "";
        private string m_strListSuffix = "";
        private string m_strQuestionName = "";
		  private bool m_bAllowHtml;
		  /// <summary>
		  /// While true, the handlers for the combo box and the option buttons skip the save
		  /// prompt, the QueryListChange veto and the ListChange notice. Code that changes those
		  /// controls itself saves this flag, sets it and restores it afterwards, so that nested
		  /// changes keep the outer setting.
		  /// </summary>
		  private bool m_bIgnoreListChangeEvents;
		  /// <summary>
		  /// Names of lists that are shown read-only. Each entry is compared as a string with the
		  /// exact list name in SetPredefinedList.
		  /// </summary>
		  private ArrayList m_colReadOnlyLists;
		  /// <summary>
		  /// The list currently shown. For a predefined list this is a clone, or the new unsaved
		  /// list. For a constructed list it is the manager's own object.
		  /// </summary>
		  private IQList m_oList;
		  private ListManager m_oListManager;
        private IPredefinedListCtrlExtender m_oPredefinedListControlExtender;

		#region UI Elements

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private PredefinedListControl ctrlList;
		private NameMaskEdit ctrlNewListName;
		private System.Windows.Forms.RadioButton optNewList;
		private System.Windows.Forms.RadioButton optExistingList;
		private System.Windows.Forms.GroupBox fraAdvanced;
		private System.Windows.Forms.ImageList imgListIcons;
        private BRASATEC.Desktop.WinForms.Core.ImageComboBox cboListName;

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// True only while the constructor runs. The option button handlers return early during
		/// this time, so nothing is prompted, queried or raised before the list manager is set.
		/// </summary>
		readonly bool isInitializingComponent;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(Disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionListManager));
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.ctrlList = new PredefinedListControl();
			this.fraAdvanced = new System.Windows.Forms.GroupBox();
			this.cboListName = new BRASATEC.Desktop.WinForms.Core.ImageComboBox();
			this.ctrlNewListName = new NameMaskEdit();
			this.optNewList = new System.Windows.Forms.RadioButton();
			this.optExistingList = new System.Windows.Forms.RadioButton();
			this.imgListIcons = new System.Windows.Forms.ImageList(this.components);
			this.fraAdvanced.SuspendLayout();
			this.SuspendLayout();
			//
			// ctrlList
			//
			this.ctrlList.AllowHtml = true;
			this.ctrlList.HelpContextId = null;
			this.ctrlList.ListItemFrameText = "Predefined List Members";
			this.ctrlList.Location = new System.Drawing.Point(0, 104);
			this.ctrlList.Name = "ctrlList";
			this.ctrlList.PredefinedList = null;
			this.ctrlList.Size = new System.Drawing.Size(409, 377);
			this.ctrlList.TabIndex = 1;
			this.ctrlList.ListItemClick += new ListItemClickHandler(this.ctrlList_ListItemClick);
			//
			// fraAdvanced
			//
			this.fraAdvanced.Controls.Add(this.cboListName);
			this.fraAdvanced.Controls.Add(this.ctrlNewListName);
			this.fraAdvanced.Controls.Add(this.optNewList);
			this.fraAdvanced.Controls.Add(this.optExistingList);
			this.fraAdvanced.Location = new System.Drawing.Point(0, 0);
			this.fraAdvanced.Name = "fraAdvanced";
			this.fraAdvanced.Size = new System.Drawing.Size(409, 97);
			this.fraAdvanced.TabIndex = 0;
			this.fraAdvanced.TabStop = false;
			this.fraAdvanced.Text = "List";
			//
			// cboListName
			//
			this.cboListName.Location = new System.Drawing.Point(152, 56);
			this.cboListName.Name = "cboListName";
			this.cboListName.Size = new System.Drawing.Size(177, 21);
			this.cboListName.TabIndex = 3;
			this.cboListName.SelectedIndexChanged += new System.EventHandler(this.cboListName_SelectedIndexChanged);
			//
			// ctrlNewListName
			//
			this.ctrlNewListName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ctrlNewListName.Location = new System.Drawing.Point(152, 24);
			this.ctrlNewListName.Name = "ctrlNewListName";
			this.ctrlNewListName.Size = new System.Drawing.Size(177, 20);
			this.ctrlNewListName.TabIndex = 1;
			//
			// optNewList
			//
			this.optNewList.BackColor = System.Drawing.SystemColors.Control;
			this.optNewList.Cursor = System.Windows.Forms.Cursors.Default;
			this.optNewList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optNewList.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optNewList.Location = new System.Drawing.Point(64, 25);
			this.optNewList.Name = "optNewList";
			this.optNewList.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optNewList.Size = new System.Drawing.Size(81, 17);
			this.optNewList.TabIndex = 0;
			this.optNewList.TabStop = true;
			this.optNewList.Text = "New List";
			this.optNewList.UseVisualStyleBackColor = true;
			this.optNewList.CheckedChanged += new System.EventHandler(this.optNewList_CheckedChanged);
			//
			// optExistingList
			//
			this.optExistingList.BackColor = System.Drawing.SystemColors.Control;
			this.optExistingList.Cursor = System.Windows.Forms.Cursors.Default;
			this.optExistingList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.optExistingList.ForeColor = System.Drawing.SystemColors.ControlText;
			this.optExistingList.Location = new System.Drawing.Point(64, 59);
			this.optExistingList.Name = "optExistingList";
			this.optExistingList.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.optExistingList.Size = new System.Drawing.Size(81, 17);
			this.optExistingList.TabIndex = 2;
			this.optExistingList.TabStop = true;
			this.optExistingList.Text = "Existing List";
			this.optExistingList.UseVisualStyleBackColor = true;
			this.optExistingList.CheckedChanged += new System.EventHandler(this.optExistingList_CheckedChanged);
			//
			// imgListIcons
			//
			this.imgListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListIcons.ImageStream")));
			this.imgListIcons.TransparentColor = System.Drawing.Color.Silver;
			this.imgListIcons.Images.SetKeyName(0, "predefined");
			this.imgListIcons.Images.SetKeyName(1, "constructed");
			//
			// QuestionListManager
			//
			this.Controls.Add(this.ctrlList);
			this.Controls.Add(this.fraAdvanced);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "QuestionListManager";
			this.Size = new System.Drawing.Size(1136, 732);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.QuestionListManager_HelpRequested);
			this.fraAdvanced.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion Windows Form Designer generated code

        public QuestionListManager()
		{
			this.isInitializingComponent = true;

			//This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Sort the list names combo box
			this.cboListName.ComboBox.Sorted = true;

			//Add image list to the list names combo box
			this.cboListName.ImageList = this.imgListIcons;

			// Initialize critical member variables
			this.m_bAllowHtml = true;
			this.m_bIgnoreListChangeEvents = false;
			this.m_colReadOnlyLists = new ArrayList();
			this.m_oListManager = null;
            this.m_oPredefinedListControlExtender = null;

			// Initialize UI elements
			this.ctrlList.AllowHtml = this.m_bAllowHtml;
			// Same 24-character limit that GetNewListName uses when it builds a default name.
			this.ctrlNewListName.MaxLength = 24;

			this.isInitializingComponent = false;
		}

		/// <summary>
		/// Passes the item limit and its error text through to the list control. Limits are
		/// enforced there, not here.
		/// </summary>
		public void UserControl_Initialize(int maximumItems, string maximumItemsError = "")
		{
			this.ctrlList.UserControl_Initialize(maximumItems, maximumItemsError);
		}

		//***************************************************************************
		// Public elements
		//***************************************************************************
		#region Delegates

		public delegate void QueryListChangeHandler(object Sender, QueryListChangeEventArgs e);
		public delegate void ListChangeHandler(object Sender, ListChangeEventArgs e);

		#endregion

		#region Events

		/// <summary>
		/// Kept out of serialization so that subscribers are not serialized together with the
		/// control.
		/// </summary>
		[field: NonSerialized()]
		public event QueryListChangeHandler QueryListChange;
		[field: NonSerialized()]
		public event ListChangeHandler ListChange;
		public event ListItemClickHandler ListItemClick;

		#endregion

		#region Event Arguments

		public sealed class QueryListChangeEventArgs : EventArgs
		{
			public EListType.Enum enumNewListType;
			public int lNewListSize;
			public bool bCancel;

			public QueryListChangeEventArgs(EListType.Enum enumNewListType, int lNewListSize, bool bCancel)
			{
				this.enumNewListType = enumNewListType;
				this.lNewListSize = lNewListSize;
				this.bCancel = bCancel;
			}
		}

		public sealed class ListChangeEventArgs : EventArgs
		{
			public EListType.Enum enumNewListType;
			public int lNewListSize;
			public string strNewListName = "";

			public ListChangeEventArgs(EListType.Enum enumNewListType, int lNewListSize, string strNewListName)
			{
				this.enumNewListType = enumNewListType;
				this.lNewListSize = lNewListSize;
				this.strNewListName = strNewListName;
			}
		}

		#endregion

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public bool AllowHtml
		{
			get
			{
				return this.m_bAllowHtml;
			}

			set
			{
				this.m_bAllowHtml = value;
				this.ctrlList.AllowHtml = this.m_bAllowHtml;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public IEnumerable<int> SelectedListIndices
		{
			get
			{
				return this.ctrlList.SelectedIndices;
			}
		}

		/// <summary>
		/// For a predefined list this returns the list control's working copy, including unsaved
		/// edits, not the manager's stored list. For a constructed list it returns the constructed
		/// list itself. It is null until a list has been shown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public IQList List
		{
			get
			{
				IQList oIList = null;

				if (this.m_oList != null)
				{
					if (this.m_oList.ListType != QListType.Constructed)
					{
						oIList = this.ctrlList.PredefinedList;
					}
					else
					{
						oIList = this.m_oList;
					}
				}

				return oIList;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string ListItemFrameText
		{
			set
			{
				this.ctrlList.ListItemFrameText = value;
			}

			get
			{
				return this.ctrlList.ListItemFrameText;
			}
		}

		/// <summary>
		/// Setting the manager fills the combo box, which selects its first item. Events are
		/// suppressed so this does not prompt the user or tell the host about a change.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public ListManager ListManager
		{
			set
			{
				bool bIgnoreListChangeEvents;

				this.m_oListManager = value;

				// Record the old list changed event setting
				// Force ignore list change events
				bIgnoreListChangeEvents = this.m_bIgnoreListChangeEvents;
				this.m_bIgnoreListChangeEvents = true;

				// Reinitialize the existing list combo box
				InitializeExistingListCombo();

				// Restore the old list change event setting
				this.m_bIgnoreListChangeEvents = bIgnoreListChangeEvents;
			}
			get
			{
				return (this.m_oListManager);
			}
		}

		/// <summary>
		/// Setting a name selects it and checks Existing List. An empty name checks New List
		/// instead. Events are suppressed while the selection changes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string ListName
		{
			set
			{
				bool bIgnoreListChangeEvents;

				this.m_strListName = value;

				// Record the old list changed event setting
				// Force ignore list change events
				bIgnoreListChangeEvents = this.m_bIgnoreListChangeEvents;
				this.m_bIgnoreListChangeEvents = true;

				// Reinitialize the list name
				InitializeListName();

				// Restore the old list change event setting
				this.m_bIgnoreListChangeEvents = bIgnoreListChangeEvents;
			}

			get
			{
				return this.m_strListName;
			}
		}

        /// <summary>
        /// Appended to the question name to build the default name for a new list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string ListSuffix
        {
            set
            {
                this.m_strListSuffix = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IPredefinedListCtrlExtender PredefinedListCtrlExtender
		{
			set
			{
				this.m_oPredefinedListControlExtender = value;
				this.ctrlList.PredefinedListCtrlExtender = value;
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string QuestionName
		{
			set
			{
                this.m_strQuestionName = value;
                this.ctrlList.QuestionName = value;
			}
		}

        /// <summary>
        /// Replaces the collection. Later changes made by the caller to the same ArrayList are seen
        /// here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ArrayList ReadOnlyLists
		{
            set
			{
                this.m_colReadOnlyLists = value;
			}
		}

		public void ReloadList()
		{
			this.ctrlList.ReloadList();
		}

		/// <summary>
		/// For a new list this stores it under the typed name, announces it and adds it to the
		/// combo box. For an existing predefined list it writes back the edited copy, and only if
		/// the copy was modified. Constructed lists are never written. Call Verify first: the new
		/// name is not checked here.
		/// </summary>
		public void Save()
		{
			int lId = 0;
			PredefinedList oList = null;
			bool bIgnoreListChangeEvents = false;

			// Check to see if a new list is being saved
			if (this.optNewList.Checked)
			{
				// Set the list name from the control
				this.m_strListName = this.ctrlNewListName.Text;

				// Retrieve the list and set its name
				oList = this.ctrlList.PredefinedList;
				// The working list object itself is added to the manager, so the control and the
				// manager share it after this point.
				oList.Name = this.m_strListName;

				// Add the list to the lists collection
				this.m_oListManager.Add(oList);

				GlobalVariablesSingleton.EventManager.InitiateActionMessage(EEventMessage.Enum.NEW_LIST, this.m_strListName);

				// Add the new list to the list names combo box
				// Record the old list changed event setting
				// Force ignore list change events
				bIgnoreListChangeEvents = this.m_bIgnoreListChangeEvents;
				// Adding the name and reselecting it would otherwise go through the selection
				// handlers and prompt or query again.
				this.m_bIgnoreListChangeEvents = true;

				// Add the list name
				AddItemToExistingListCombo(oList.Name, EListType.Enum.PREDEFINED);

				// Update the list name
				InitializeListName();

				// Restore the old list change event setting
				this.m_bIgnoreListChangeEvents = bIgnoreListChangeEvents;
			}

			// Otherwise, save the list values
			else
			{
				this.m_strListName = this.cboListName.ComboBox.Text;
				// The combo box text is the key into the manager, so the stored item at that index
				// is replaced.
				lId = this.m_oListManager.NameToIdx(this.m_strListName);
                if (this.m_oListManager[lId].ListType == QListType.Predefined)
				{
					// Retrieve the list
					oList = this.ctrlList.PredefinedList;

					// Save its changes if it exists and has been modified
					if (oList != null && oList.IsDirty == true)
					{
						this.m_oListManager[lId] = oList;
						// Clearing the flag stops the same edits from being offered for saving
						// again when the selection changes.
						oList.ResetIsDirty();
					}
				}
			}
		}

        public string HelpContextId { get; set; }

		/// <summary>
		/// Checks the new list name through the event manager first, then the list items. The first
		/// failure moves focus to the offending control and returns false.
		/// </summary>
		public bool Verify()
		{
			// Check to see if the list is new
			// If it is, verify its name mask
			if (this.optNewList.Checked)
			{
                bool bInvalid = false;
                string strErrorMessage = "";

                // Listeners set bInvalid and supply the reason. Both start out as valid with an
                // empty message.
                GlobalVariablesSingleton.EventManager.InitiateQueryMessage(EEventMessage.Enum.NEW_LIST, ref bInvalid, ref strErrorMessage, this.ctrlNewListName.Text);
				if (bInvalid == true)
				{
					MessageBox.Show("The list name entered was not valid.  " + strErrorMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.ctrlNewListName.Focus();
					return false;
				}
			}

			// Verify the list
			if (this.ctrlList.Verify() == false)
			{
				this.ctrlList.Focus();
				return false;
			}

			return true;
		}

        #endregion

        #region Client Event Handlers

        //***************************************************************************
        // Client event handlers
        //***************************************************************************
        private void cboListName_SelectedIndexChanged(object sender, EventArgs e)
        {
            int lPos = 0;
            int lParentListSize = 0;
            PredefinedList oList = null;
            EListType.Enum enumListType;
            QueryListChangeEventArgs eventArgs;
            bool bIgnoreListChangeEvents = false;

            // Only handle the event if are not ignoring list change events
            if (this.m_bIgnoreListChangeEvents == false)
            {
                oList = this.ctrlList.PredefinedList;

                // Save the current list if it exists and has been modified
                if (oList != null && oList.IsDirty == true)
                {
                    if (MessageBox.Show("Do you want to save the changes made to the current list?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The index is looked up by the edited list's own name, so the write goes
                        // to the previously shown list, not to the newly selected one.
                        lPos = this.m_oListManager.NameToIdx(oList.Name);
                        this.m_oListManager[lPos] = oList;
                        oList.ResetIsDirty();
                    }
                }

                // Retrieve the list type of the selected question list
                enumListType = ToEListType(this.m_oListManager.GetListByName(this.cboListName.ComboBox.Text).ListType);

                // Retrieve the list size of the parent list
                oList = this.m_oListManager.GetParentListByName(this.cboListName.ComboBox.Text);
                // Lists without a parent report a size of 0 to the host.
                if (oList == null)
                    lParentListSize = 0;
                else
                    lParentListSize = oList.Count;

                // Query the list change event
                eventArgs = new QueryListChangeEventArgs(enumListType, lParentListSize, false);
                if (this.QueryListChange != null)
                {
                    this.QueryListChange(this, eventArgs);
                }

                // See if the event was cancelled
                if (eventArgs.bCancel == true)
                {
                    // Record the old list changed event setting
                    // Force ignore list change events
                    bIgnoreListChangeEvents = this.m_bIgnoreListChangeEvents;
                    // m_strListName still holds the previous name at this point, so
                    // InitializeListName puts the combo box back on it without raising events
                    // again.
                    this.m_bIgnoreListChangeEvents = true;

                    // Reinitialize the existing list combo box
                    InitializeListName();

                    // Restore the old list change event setting
                    this.m_bIgnoreListChangeEvents = bIgnoreListChangeEvents;
                }
                else
                {
                    // Update the list name
                    this.m_strListName = this.cboListName.ComboBox.Text;

                    SetPredefinedList(this.cboListName.ComboBox.Text);
                }
            }
        }

        private void ctrlList_ListItemClick(object Sender, ListItemClickEventArgs e)
        {
            List<int> intListSelectedIndices;

            intListSelectedIndices = e.SelectedIndices;
            if (ListItemClick != null)
            {
                this.ListItemClick(this, new ListItemClickEventArgs(intListSelectedIndices));
            }

        }

        /// <summary>
        /// Runs only when the button becomes checked. Any unsaved new list is saved before
        /// switching, under a name the name manager accepts.
        /// </summary>
        private void optExistingList_CheckedChanged(object sender, System.EventArgs e)
        {
            bool bAdd = false;
            bool readOnlyEvents = false;
            int lParentListSize = 0;
            NameManager oNameManager;
            PredefinedList oParentList;
            EListType.Enum enumListType;
            QueryListChangeEventArgs eventArgs;
            string strOriginalName = "";
            string strListError = "";
            string strListName = "";

            // Only handle the event if checking the button, otherwise do nothing
            if (((System.Windows.Forms.RadioButton)sender).Checked)
            {
                // Ignore events if we are still initialize the component
                if (this.isInitializingComponent)
                {
                    // Returns before the list manager can be used.
                    return;
                }

                // Check for ready-only events
                if (this.m_bIgnoreListChangeEvents == false)
                {
                    oParentList = this.ctrlList.PredefinedList;

                    // Save the current list if it exists and has been modified
                    if (oParentList != null && oParentList.IsDirty == true)
                    {
                        strOriginalName = this.ctrlNewListName.Text;
                        if (MessageBox.Show("Do you want to save the changes made to the new list ('" + strOriginalName + "')?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                            // The typed name is tried first. If the name manager rejects it,
                            // "NewList" is tried. Either way the accepted name, which may be
                            // mangled, comes back in strListName.
                            bAdd = oNameManager.AddMangleIfVerified(strOriginalName, ENameType.Enum.LIST, ref strListError, ref strListName);
                            if (!bAdd)
                                bAdd = oNameManager.AddMangleIfVerified("NewList", ENameType.Enum.LIST, ref strListError, ref strListName);
                            if (bAdd == true)
                            {
                                oParentList.Name = strListName;
                                this.m_oListManager.Add(oParentList);
                                AddItemToExistingListCombo(oParentList.Name, EListType.Enum.PREDEFINED);
                                // Tells the user only when the saved name differs from what was
                                // typed.
                                if (strOriginalName != strListName)
                                {
                                    MessageBox.Show("The new list's name ('" + strOriginalName + "') was not a valid list name.  " + strListError + "  It has been saved with the following name:\n\n" + oParentList.Name, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                            else
                            {
                                MessageBox.Show("There was a problem with the new list name.  " + strListError + "  The list will not be saved.", System.Windows.Forms.Application.ProductName);
                            }
                        }
                    }

                    // Retrieve the list type of the selected question list
                    enumListType = ToEListType(this.m_oListManager.GetListByName(this.cboListName.ComboBox.Text).ListType);

                    // Retrieve the list size of the parent list
                    oParentList = this.m_oListManager.GetParentListByName(this.cboListName.ComboBox.Text);
                    if (oParentList == null)
                        lParentListSize = 0;
                    else
                        lParentListSize = oParentList.Count;

                    // Query the list change event
                    eventArgs = new QueryListChangeEventArgs(enumListType, lParentListSize, false);
                    if (this.QueryListChange != null)
                    {
                        this.QueryListChange(this, eventArgs);
                    }

                    // See if the event was cancelled
                    if (eventArgs.bCancel == true)
                    {
                        // Record the old list changed event setting
                        // Force ignore list change events
                        readOnlyEvents = this.m_bIgnoreListChangeEvents;
                        // Checking New List again would run its handler. The flag stops that
                        // handler from prompting or querying.
                        this.m_bIgnoreListChangeEvents = true;

                        // Keep the new list that was being edited and its name
                        PredefinedList oEditedList = this.ctrlList.PredefinedList;
                        string strEditedName = this.ctrlNewListName.Text;

                        // Reset the 'New List' option button to checked
                        this.optNewList.Checked = true;

                        // Put the edited new list back in place of the fresh one, unless it was
                        // just saved into the list manager
                        if (oEditedList != null && !bAdd)
                        {
                            SetListName(strEditedName);
                            this.m_oList = oEditedList;
                            this.ctrlList.PredefinedList = oEditedList;
                            if (this.m_oPredefinedListControlExtender != null)
                            {
                                this.m_oPredefinedListControlExtender.UpdateListLength(oEditedList.Count);
                            }
                        }

                        // Restore the old list change event setting
                        this.m_bIgnoreListChangeEvents = readOnlyEvents;

                        // Stop processing since the event as cancelled
                        return;
                    }

                    // Update the list name
                    this.m_strListName = this.cboListName.ComboBox.Text;
                }

                // Clear the new list name field
                ClearListName();

                // Enable the list names combo box
                this.cboListName.ComboBox.Enabled = true;

                SetPredefinedList(this.cboListName.ComboBox.Text);
            }
        }

        /// <summary>
        /// Runs only when the button becomes checked. After any save and the host's approval, it
        /// sets up a fresh empty predefined list under a generated name.
        /// </summary>
        private void optNewList_CheckedChanged(object sender, EventArgs e)
        {
            int lPos = 0;
            PredefinedList oList = null;
            bool readOnlyEvents = false;
            QueryListChangeEventArgs eventArgs;

            // Only handle the event if checking the button, otherwise do nothing
            if (((System.Windows.Forms.RadioButton)sender).Checked)
            {
                // Ignore events if we are still initialize the component
                if (this.isInitializingComponent)
                {
                    return;
                }

                // Check for ready-only events
                if (this.m_bIgnoreListChangeEvents == false)
                {
                    oList = this.ctrlList.PredefinedList;

                    // Save the current list if it exists and has been modified
                    if (oList != null && oList.IsDirty == true)
                    {
                        if (MessageBox.Show("Do you want to save the changes made to the existing list (\"" + this.cboListName.ComboBox.Text +
                                  "\")?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The edited list was an existing one, so its own name finds its slot
                            // in the manager.
                            lPos = this.m_oListManager.NameToIdx(oList.Name);
                            this.m_oListManager[lPos] = oList;
                            oList.ResetIsDirty();
                        }
                    }

                    // Query the list change event
                    eventArgs = new QueryListChangeEventArgs(EListType.Enum.PREDEFINED, 0, false);
                    if (this.QueryListChange != null)
                    {
                        this.QueryListChange(this, eventArgs);
                    }

                    // See if the event was cancelled
                    if (eventArgs.bCancel == true)
                    {
                        // Unlike the other handlers, this sets the flag to false afterwards
                        // instead of restoring the earlier value.
                        this.m_bIgnoreListChangeEvents = true;
                        this.optExistingList.Checked = true;
                        this.m_bIgnoreListChangeEvents = false;

                        return;
                    }
                }

                // Disable the list names combo box
                this.cboListName.ComboBox.Enabled = false;

                // The name is generated from the question name and suffix, so it may be mangled by
                // the name manager.
                SetListName(GetNewListName());

                // Enable editing functions in the list control
                this.ctrlList.ReadOnly = false;
                this.ctrlList.ListItemFrameText = "Predefined List Members";

                // Construct a new predefined list and initialize the item list
                oList = new PredefinedList();
                oList.Name = this.ctrlNewListName.Text;
                // A list that has only just been created is not modified, so switching away from
                // it without edits asks nothing.
                oList.ResetIsDirty();
                this.m_oList = oList;
				  this.ctrlList.PredefinedList = (PredefinedList)this.m_oList;

		            if (this.m_oPredefinedListControlExtender != null)
				    	{
							this.m_oPredefinedListControlExtender.AllowItemTextEdit = true;
							// Zero because the new list has no items yet.
							this.m_oPredefinedListControlExtender.UpdateListLength(0);
						}

                // Inform any listeners of the list change
                if (this.m_bIgnoreListChangeEvents == false && this.ListChange != null)
                {
                    this.ListChange(this, new ListChangeEventArgs(EListType.Enum.PREDEFINED, 0, oList.Name));
                }
            }
        }

		/// <summary>
		/// The list events report the list manager's list types in the older enum of the same
		/// two kinds.
		/// </summary>
		internal static EListType.Enum ToEListType(QListType listType)
		{
			return listType == QListType.Constructed ? EListType.Enum.CONSTRUCTED : EListType.Enum.PREDEFINED;
		}

		private void AddItemToExistingListCombo(string strListName, EListType.Enum enumListType)
		{
			this.cboListName.Add(strListName, (enumListType == EListType.Enum.PREDEFINED) ? "predefined" : "constructed");

		}

		/// <summary>
		/// Clears and disables the name only when it is enabled, so calling it again leaves the
		/// name alone.
		/// </summary>
		private void ClearListName()
		{
			if (this.ctrlNewListName.Enabled == true)
			{
				this.ctrlNewListName.Text = "";
				this.ctrlNewListName.Enabled = false;
			}
		}

		private string GetNewListName()
		{
			string strListName = "";
			string strListError = "";
			// Keeps the total within 24 characters by trimming the question name. For example, a
			// 30-character question name with a 4-character suffix keeps 20 characters plus the
			// suffix, which makes 24.
			string strName = this.m_strQuestionName.Substring(0, Math.Min(24 - this.m_strListSuffix.Length, this.m_strQuestionName.Length)) + this.m_strListSuffix;
			NameManager oNameManager;

			oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
			// Returns the name as adjusted by the name manager, not strName itself.
			oNameManager.MangleIfVerified(strName, ENameType.Enum.LIST, ref strListError, ref strListName);
			return strListName;
		}

		/// <summary>
		/// Items are only added, never cleared, so calling this again adds entries a second time.
		/// The combo box is sorted, so item 0 is the first name in that order, not the manager's
		/// first list.
		/// </summary>
		private void InitializeExistingListCombo()
		{
			int lI = 0;
			IQList oList;

			// Add question lists for each list object to the combo box
			for (lI = 0; lI < this.m_oListManager.Count; lI++)
			{
				oList = this.m_oListManager[lI];
                AddItemToExistingListCombo(oList.Name, ToEListType(oList.ListType));
			}

			// Force programatic selection to the first item to initialize the control
			if (this.cboListName.ComboBox.Items.Count > 0)
			{
				// Selecting an item here fires SelectedIndexChanged. Callers suppress events so
				// this does not prompt or query.
				this.cboListName.ComboBox.SelectedItem = this.cboListName.ComboBox.Items[0];
				this.optExistingList.Enabled = true;
			}
			else
			{
				// With no lists, only New List can be used.
				this.optExistingList.Enabled = false;
				this.cboListName.ComboBox.Enabled = false;
			}
		}

		private void InitializeListName()
		{
			if (this.m_strListName == "")
			{
				// Check the new list option to force the predefined list to initialize,
				// since the existing list doesn't accept a blank value for the list.
				this.optNewList.Checked = true;
			}
			else
			{
				// If no item matches, the current selection stays as it is, while Existing List is
				// still checked.
				foreach (object oItem in this.cboListName.ComboBox.Items)
				{
					if (oItem.ToString() == this.m_strListName)
					{
						this.cboListName.ComboBox.SelectedItem = oItem;
						break;
					}
				}
				this.optExistingList.Enabled = true;
				this.optExistingList.Checked = true;

			}
		}

		private void SetListName(string strName)
		{
			this.ctrlNewListName.Enabled = true;
			this.ctrlNewListName.Text = strName;
		}

		// Populates the predefined list control according to the list name
		private void SetPredefinedList(string strListName)
		{
			int lParentListSize = 0;
			bool bReadOnly = false;
			int lParentListIndex = 0;
			ConstructedList oConstructedList = null;
			PredefinedList oPredefinedList = null;
			IQList oList;

			// Retrieve the list
			oList = this.m_oListManager.GetListByName(strListName);

			// See if it is a predefined list
			if (oList.ListType == QListType.Predefined)
			{
				// Determine if is a read-only list
    	        bReadOnly = this.m_colReadOnlyLists.Cast<string>().Any(readOnlyList => readOnlyList == strListName);

				// Set the edit state
				this.ctrlList.ReadOnly = bReadOnly;
				this.ctrlList.ListItemFrameText = "Predefined List Members";

				if (this.m_oPredefinedListControlExtender != null)
				{
					this.m_oPredefinedListControlExtender.AllowItemTextEdit = !bReadOnly;
				}

				// Make a copy of the predefined list and hand it off to the predefined
				// list control
				oPredefinedList = (PredefinedList)oList.Clone();
				this.m_oList = oPredefinedList;
			}

			// Otherwise see if it is a constructed list
			else
			{
                if (this.m_oPredefinedListControlExtender != null)
                {
                    this.m_oPredefinedListControlExtender.AllowItemTextEdit = false;
                }

                // Load the vertical list control with the constructed's parent's list
				this.ctrlList.ReadOnly = true;
				this.ctrlList.ListItemFrameText = "Parent List Members";

				// Retrieve a copy of the constructed list's parent's list
				oConstructedList = (ConstructedList)oList;
				// A negative index means no parent list by that name, so nothing is loaded and the
				// size reported is 0.
				lParentListIndex = this.m_oListManager.NameToIdx(oConstructedList.Parent);
				// The constructed list itself is kept, so the List property returns it rather than
				// the parent copy.
				this.m_oList = oConstructedList;
				if (lParentListIndex >= 0)
				{
					oPredefinedList = (PredefinedList)this.m_oListManager[lParentListIndex].Clone();
				}
				else
				{
					oPredefinedList = null;
				}
			}

            if (this.m_oPredefinedListControlExtender != null)
            {
                if (oPredefinedList != null)
                {
                    this.m_oPredefinedListControlExtender.UpdateListLength(oPredefinedList.Count);
                }
                else
                {
                    this.m_oPredefinedListControlExtender.UpdateListLength(0);
                }
            }

            // Load the value and labels values
            this.ctrlList.PredefinedList = oPredefinedList;

            // Inform any listeners of the list change if we are not ignoring events
            if (this.m_bIgnoreListChangeEvents == false)
            {
                if (oPredefinedList != null)
                {
                    lParentListSize = oPredefinedList.Count;
                }
                else
                {
                    lParentListSize = 0;
                }
                if (this.ListChange != null)
                {
                    // The type is the selected list's type, but the size is the count of the list
                    // shown, which for a constructed list is its parent's count.
                    this.ListChange(this, new ListChangeEventArgs(ToEListType(oList.ListType), lParentListSize, oList.Name));
                }
            }
        }

        #endregion

        /// <summary>
        /// Opens F1 Help.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void QuestionListManager_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextId);
            // Marks the request as handled so it is not passed on to the parent controls.
            hlpevent.Handled = true;
        }
    }

}
