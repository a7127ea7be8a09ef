/*
 * Shows one child page at a time inside a panel and adds Windows Forms designer support for
 * editing those pages. The panel's child collection is created as a MultiPanelPageCollection, and
 * the Pages property depends on that when it casts Controls. SelectedPage is the shared state:
 * setting it changes Visible on every child, and adding or removing a child keeps it pointing at a
 * page. The designer offers verbs that create, remove and select pages inside a designer
 * transaction, reports each SelectedPage change, and switches pages when a control on a hidden
 * page gets selected.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows.Forms.Design;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// Attaching MultiPanelDesigner lets child controls be placed on the panel at design time and
    /// supplies the page verbs.
    /// </summary>
    [Designer(typeof(MultiPanelDesigner))]
    [ExcludeFromCodeCoverage]
    public class MultiPanel : Panel
    {
        /// <summary>
        /// Backing field for SelectedPage, null when no page is shown; page visibility is updated
        /// only in the SelectedPage setter.
        /// </summary>
        MultiPanelPage _pageSelected;

        /// <summary>
        /// Content serialization makes the designer write each page out as a child, and the custom
        /// editor creates new pages through the designer host so each gets a unique name.
        /// </summary>
        [Category("Behavior")]
        [Description("The pages contained by this MultiPanel.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [MergableProperty(false)]
        [Editor(typeof(MultiPanelPageCollectionEditor), typeof(UITypeEditor))]
        public MultiPanelPageCollection Pages
        {
            get
            {
                // This cast succeeds only because CreateControlsInstance replaces the base child
                // collection with a MultiPanelPageCollection.
                return (MultiPanelPageCollection)Controls;
            }
        }

        /// <summary>
        /// The converter limits the property grid choices to the pages of this panel.
        /// </summary>
        [Category("Behavior")]
        [Description("The currently selected (visible) page.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(MultiPanelPageReferenceConverter))]
        public MultiPanelPage SelectedPage
        {
            get
            {
                return (_pageSelected);
            }
            set
            {
                // Reassigning the current page returns early, so child visibility is not walked
                // again.
                if (_pageSelected == value)
                    return;

                _pageSelected = value;

                // Every child, page or not, is shown only if it is the selected one; with pages A,
                // B and C and B selected, A and C are hidden.
                if (_pageSelected != null)
                {
                    foreach (Control page in Controls)
                    {
                        page.Visible = (page == _pageSelected);
                    }
                }
                else
                {
                    // A null selection hides every child.
                    foreach (Control page in Controls)
                    {
                        page.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and from serialization so the children are written only
        /// through Pages, which wraps this same collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Control.ControlCollection Controls
        {
            get
            {
                return base.Controls;
            }
        }

        /// <summary>
        /// The base control calls this when it first needs its child list, and returning the page
        /// collection here is what makes the cast in Pages valid.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new MultiPanelPageCollection(this);
        }

        /// <summary>
        /// The first page added becomes selected and so is the only visible one; later pages start
        /// hidden unless they are already the selection.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            MultiPanelPage pg = e.Control as MultiPanelPage;

            if (pg != null)
            {
                if (SelectedPage == null)
                {
                    SelectedPage = pg;
                }
                else
                {
                    pg.Visible = (pg == SelectedPage);
                }
            }
        }

        /// <summary>
        /// When the shown page is removed, the first remaining child becomes the selection; if that
        /// child is not a MultiPanelPage the selection becomes null and all children are hidden,
        /// and an empty panel ends with no selection.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

            if (SelectedPage == e.Control)
            {
                if (Controls.Count > 0)
                    SelectedPage = Controls[0] as MultiPanelPage;
                else
                    SelectedPage = null;
            }
        }
    }

    [ExcludeFromCodeCoverage]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class MultiPanelDesigner : ParentControlDesigner
    {
        /// <summary>
        /// The designed panel, captured in Initialize; null if the component was not a MultiPanel.
        /// </summary>
        MultiPanel _multipanel;

        /// <summary>
        /// The verb list is rebuilt on each read, so it holds one Select verb per current page
        /// labelled with the page's Name, which SelectPage later parses back.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection col = new DesignerVerbCollection();

                col.Add(new DesignerVerb("Add Page", new EventHandler(AddPage)));
                col.Add(new DesignerVerb("Remove Page", new EventHandler(RemovePage)));

                if (_multipanel != null)
                {
                    foreach (Control c in _multipanel.Pages)
                    {
                        MultiPanelPage pg = c as MultiPanelPage;

                        if (pg != null)
                        {
                            col.Add(
                              new DesignerVerb("Select " + pg.Name, new EventHandler(SelectPage)));
                        }
                    }
                }

                return col;
            }
        }

        /// <summary>
        /// Returning the pages makes the designer treat them as belonging to the panel, for example
        /// when the panel is copied or deleted.
        /// </summary>
        public override System.Collections.ICollection AssociatedComponents
        {
            get
            {
                return _multipanel.Pages;
            }
        }

        /// <summary>
        /// A wrong component type is reported and initialization stops before the base call;
        /// otherwise the designer listens for selection changes so that selecting a control brings
        /// its page forward.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            _multipanel = component as MultiPanel;

            if (_multipanel == null)
            {
                DisplayError(new ArgumentException(
                  "Tried to use MultiPanelDesigner with a class that does not inherit from MultiPanel.",
                  "component"));
                return;
            }

            base.Initialize(component);

            ISelectionService sel =
              GetService(typeof(ISelectionService)) as ISelectionService;

            if (sel != null)
            {
                sel.SelectionChanged += new EventHandler(SelectionChanged);
            }
        }

        /// <summary>
        /// Draws a dashed outline one pixel inside the panel edges so its bounds show in the
        /// designer even when the current page has no controls.
        /// </summary>
        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            base.OnPaintAdornments(pe);

            using (Pen p = new Pen(SystemColors.ControlDark))
            {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                pe.Graphics.DrawRectangle(p, 0, 0,
                  _multipanel.Width - 1,
                  _multipanel.Height - 1);
            }
        }

        /// <summary>
        /// Builds a unique name, creates the page through the host so it is sited and named, adds
        /// and selects it, then reports the old and new SelectedPage; the transaction groups these
        /// steps into one undoable action.
        /// </summary>
        private void AddPage(object sender, EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host == null)
                return;

            using (DesignerTransaction tran = host.CreateTransaction("Added new page"))
            {
                MultiPanelPage selectedPage = _multipanel.SelectedPage;
                string name = MultiPanelDesignUtil.GetNewPageName(_multipanel);

                MultiPanelPage pg = host.CreateComponent(
                  typeof(MultiPanelPage),
                  name) as MultiPanelPage;

                if (pg != null)
                {
                    pg.Text = name;
                    _multipanel.Pages.Add(pg);

                    _multipanel.SelectedPage = pg;

                    // Raise component changed event for SelectedPage property.
                    RaiseComponentChanging(TypeDescriptor.GetProperties(_multipanel)["SelectedPage"]);
                    RaiseComponentChanged(TypeDescriptor.GetProperties(_multipanel)["SelectedPage"], selectedPage, pg);
                }

                tran.Commit();
            }
        }

        /// <summary>
        /// Removes only the selected page and destroys it through the host; afterwards the first
        /// remaining child, or null on an empty panel, becomes the selection.
        /// </summary>
        private void RemovePage(object sender, EventArgs e)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;

            if (host == null)
                return;

            using (DesignerTransaction tran = host.CreateTransaction("Removed page"))
            {
                MultiPanelPage pg = _multipanel.SelectedPage;

                if (pg != null)
                {
                    MultiPanelPage selectedPage = _multipanel.SelectedPage;

                    _multipanel.Pages.Remove(pg);
                    host.DestroyComponent(pg);

                    MultiPanelPage newSelection = null;

                    if (_multipanel.Pages.Count > 0)
                        newSelection = _multipanel.Pages[0] as MultiPanelPage;

                    _multipanel.SelectedPage = newSelection;

                    // Raise component changed event for SelectedPage property.
                    RaiseComponentChanging(TypeDescriptor.GetProperties(_multipanel)["SelectedPage"]);
                    RaiseComponentChanged(TypeDescriptor.GetProperties(_multipanel)["SelectedPage"], selectedPage, _multipanel.SelectedPage);
                }

                tran.Commit();
            }
        }

        private void SelectPage(object sender, EventArgs e)
        {
            DesignerVerb verb = sender as DesignerVerb;

            if (verb == null || _multipanel == null)
                return;

            // Verbs are labelled "Select " plus the page name, so stripping that prefix recovers
            // the name, which is then matched case-sensitively.
            string name = verb.Text.Replace("Select ", "");

            foreach (Control c in _multipanel.Pages)
            {
                MultiPanelPage pg = c as MultiPanelPage;

                if (pg != null && String.Equals(pg.Name, name, StringComparison.Ordinal))
                {
                    MultiPanelPage selectedPage = _multipanel.SelectedPage;

                    _multipanel.SelectedPage = pg;

                    // Raise component changed event for SelectedPage property.
                    RaiseComponentChanging(TypeDescriptor.GetProperties(_multipanel)["SelectedPage"]);
                    RaiseComponentChanged(TypeDescriptor.GetProperties(_multipanel)["SelectedPage"], selectedPage, _multipanel.SelectedPage);

                    return;
                }
            }
        }

        /// <summary>
        /// Walks up from the selected control to the page of this panel that holds it and shows
        /// that page; a selection that is not a control, or lies outside this panel, leaves the
        /// current page unchanged.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            ISelectionService srv = GetService(typeof(ISelectionService)) as ISelectionService;

            if (srv == null || srv.PrimarySelection == null)
                return;  // There is no selection.

            // If the selection is a control, find its owning page

            Control c = srv.PrimarySelection as Control;

            if (c == null)
                return;

            MultiPanelPage page = MultiPanelDesignUtil.GetOwningPage(_multipanel, c);

            if (page != null)
            {
                _multipanel.SelectedPage = page;
            }
        }
    }
}
