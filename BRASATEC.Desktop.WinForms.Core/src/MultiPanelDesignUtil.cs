/*
 * Supports design-time editing of MultiPanel pages. New pages, whether added through the designer
 * verb or through the Pages collection editor, take the first free name from GetNewPageName and
 * are created through the designer host. The selection lookup climbs the control tree to find a
 * page, and the SelectedPage property offers only the panel's own pages.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    internal static class MultiPanelDesignUtil
    {
        /// <summary>
        /// Picks the lowest free number, compared case-sensitively; with pages multiPanelPage1 and
        /// multiPanelPage3, 1 is taken and 2 is free, so the result is multiPanelPage2.
        /// </summary>
        public static string GetNewPageName(MultiPanel multipanel)
        {
            int count = 1;
            var existing = new HashSet<string>(StringComparer.Ordinal);
            foreach (Control c in multipanel.Pages)
            {
                existing.Add(c.Name);
            }

            while (existing.Contains("multiPanelPage" + count.ToString()))
            {
                count++;
            }

            return "multiPanelPage" + count.ToString();
        }

        /// <summary>
        /// Recurses through Parent until it reaches a MultiPanelPage, which is returned only if
        /// this panel is its direct parent; a page of another MultiPanel ends the search with null,
        /// and so does running out of parents.
        /// </summary>
        public static MultiPanelPage GetOwningPage(MultiPanel multipanel, Control ctrl)
        {
            if (ctrl == null)
                return null;

            MultiPanelPage panel = ctrl as MultiPanelPage;

            if (panel != null)
            {
                if (multipanel == panel.Parent)
                    return panel;

                return null;
            }

            if (ctrl.Parent != null)
            {
                return GetOwningPage(multipanel, ctrl.Parent);
            }

            return null;
        }
    }

    [ExcludeFromCodeCoverage]
    internal sealed class MultiPanelPageCollectionEditor : CollectionEditor
    {
        public MultiPanelPageCollectionEditor(Type type)
          : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(MultiPanelPage);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(MultiPanelPage) };
        }

        /// <summary>
        /// Creating through the host names and sites the page in the design container; without a
        /// host or a MultiPanel context, the base editor creates the instance.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
            MultiPanel panel = (Context != null) ? Context.Instance as MultiPanel : null;
            if (host != null && panel != null)
            {
                string pageName = MultiPanelDesignUtil.GetNewPageName(panel);
                return host.CreateComponent(itemType, pageName);
            }
            return base.CreateInstance(itemType);
        }
    }

    [ExcludeFromCodeCoverage]
    internal sealed class MultiPanelPageReferenceConverter : ReferenceConverter
    {
        public MultiPanelPageReferenceConverter()
          : base(typeof(MultiPanelPage))
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive values restrict the property grid to the listed pages and allow no typed-in
        /// value.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Lists only the MultiPanelPage children of the edited panel; without a panel context, the
        /// base converter's values are used.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            MultiPanel multiPanel = (context != null) ? context.Instance as MultiPanel : null;

            if (multiPanel == null)
                return base.GetStandardValues(context);

            var pages = new List<MultiPanelPage>();
            foreach (Control c in multiPanel.Pages)
            {
                MultiPanelPage page = c as MultiPanelPage;
                if (page != null)
                {
                  pages.Add(page);
                }
            }

            return new StandardValuesCollection(pages);
        }
    }
}
