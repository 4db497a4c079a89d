/*
 * The main window, exported as a shared part so every importer of the shell, tab or message
 * service gets the same form. Modules add tabs along with their callbacks, and the form keeps all
 * of them in its own list. Whenever the list or a tab's visibility changes, it rebuilds the
 * TabControl's pages from the visible tabs, sorted by order. Every selection, whether a click,
 * PerformSelectTabModule or ShowFirstTab, goes through SelectTab, which records the previous and
 * selected tabs, raises PropertyChanged, calls UnSelected on the tab left and then Show on the new
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Torritix.Tuning.Common.Applications.Interfaces;
using Torritix.Tuning.Common.Applications.Tab;

namespace Torritix.Tuning.SQLSvr.Applications.Shell
{
    /// <summary>
    /// The main window: the modules' tabs above the view of the selected module.
    /// </summary>
    [Export, Export(typeof(IShellService)), Export(typeof(ITabService)), Export(typeof(IShowMessageService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class ShellForm : Form, IShellService, ITabService, IShowMessageService
    {
        #region Fields -- Private
        private readonly TabControl FTabControl = new TabControl();
        private readonly Panel FContentPanel = new Panel();
        /// <summary>
        /// Every tab, hidden ones included; FTabControl holds pages only for the visible ones.
        /// </summary>
        private readonly List<TabItem> FTabItems = new List<TabItem>();
        private TabItem FSelectedTabItem;
        private TabItem FPrevTabItem;
        /// <summary>
        /// Set while the tab pages are laid out again, when the tab control's selection changes
        /// without the user.
        /// </summary>
        private bool FLayingOut;
        #endregion

        #region Constructors
        public ShellForm()
        {
            Text = "SQL Tuning";
            ClientSize = new Size(800, 500);
            FTabControl.Dock = DockStyle.Top;
            FTabControl.Height = 28;
            FTabControl.ShowToolTips = true;
            FTabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
            FContentPanel.Dock = DockStyle.Fill;
            // The fill panel is added before the top-docked tabs because docking lays out the
            // control added last first; in the other order the panel would take the whole client
            // area.
            Controls.Add(FContentPanel);
            Controls.Add(FTabControl);
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region IShellService
        public object ShellView
        {
            get { return this; }
        }

        public object ContentView
        {
            get { return FContentPanel.Controls.Count > 0 ? FContentPanel.Controls[0] : null; }
            set
            {
                Control view = (Control)value;
                view.Dock = DockStyle.Fill;
                // The previous view is only removed from the panel, not disposed. A value that is
                // not a Control throws InvalidCastException.
                FContentPanel.Controls.Clear();
                FContentPanel.Controls.Add(view);
            }
        }
        #endregion

        #region ITabService
        public ITabItem SelectedTabItem
        {
            get { return FSelectedTabItem; }
        }

        public ITabItem PrevTabItem
        {
            get { return FPrevTabItem; }
        }

        public void AddTabItem(string aText, Action<bool, object> aShow, Action aUnSelected, int aOrder, object aTag, bool aVisible, string aHint)
        {
            // The TabItem constructor stores itself in the page's Tag, which is how the selection
            // handlers get back from a page to its item. Duplicate tags are not checked;
            // FindTabItem returns the first one added.
            FTabItems.Add(new TabItem(new TabPage(aText) { ToolTipText = aHint }, aShow, aUnSelected, aOrder, aTag, aVisible));
            LayoutTabs();
        }

        public void PerformSelectTabModule(object aTag)
        {
            TabItem tabItem = (TabItem)FindTabItem(aTag);
            if (tabItem != null)
            {
                SelectTab(tabItem);
            }
        }

        public ITabItem FindTabItem(object aTag)
        {
            // The static object.Equals compares boxed values, so a separately boxed LabModules tag
            // still matches, and a null tag matches only a null tag.
            return FTabItems.FirstOrDefault(aTabItem => Equals(aTabItem.Tag, aTag));
        }

        public void SetTabVisibility(object aTag, bool aVisible)
        {
            TabItem tabItem = (TabItem)FindTabItem(aTag);
            if (tabItem != null)
            {
                tabItem.Visible = aVisible;
                LayoutTabs();
            }
        }
        #endregion

        #region IShowMessageService
        public void ShowError(object aOwner, string aMessage)
        {
            // An owner that is not a window becomes null, so the box opens without an owner; the
            // caption is the form's Text.
            MessageBox.Show(aOwner as IWin32Window, aMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Selects the first visible tab, which shows its module.
        /// </summary>
        public void ShowFirstTab()
        {
            if (FTabControl.TabPages.Count > 0)
            {
                // LayoutTabs sorted the pages, so this is the visible tab with the lowest order.
                // With no visible tab, nothing is shown.
                SelectTab((TabItem)FTabControl.TabPages[0].Tag);
            }
        }

        /// <summary>
        /// Makes aTabItem the selected tab: the tab left is unselected, then the new one is shown.
        /// </summary>
        private void SelectTab(TabItem aTabItem)
        {
            // Setting SelectedTab below raises SelectedIndexChanged, which calls SelectTab again
            // with the same item; this check ends that re-entry and keeps Show from running twice.
            if (aTabItem == FSelectedTabItem)
            {
                return;
            }
            TabItem left = FSelectedTabItem;
            FPrevTabItem = left;
            FSelectedTabItem = aTabItem;
            FTabControl.SelectedTab = aTabItem.Page;
            // Both notifications go out before the callbacks, so listeners already see the new
            // previous and selected pair when UnSelected and Show run.
            RaisePropertyChanged("PrevTabItem");
            RaisePropertyChanged("SelectedTabItem");
            if (left != null)
            {
                left.UnSelected();
            }
            // Shown is set before Show runs, so only the first selection passes true. For example,
            // selecting A, then B, then A gives A true, B true, then A false.
            bool isFirstTime = !aTabItem.Shown;
            aTabItem.Shown = true;
            aTabItem.Show(isFirstTime, aTabItem.Tag);
        }

        private void LayoutTabs()
        {
            // Clearing and refilling the pages fires SelectedIndexChanged, which this flag makes
            // the handler ignore. SelectedTabItem and PrevTabItem therefore change only through
            // SelectTab.
            FLayingOut = true;
            FTabControl.TabPages.Clear();
            // Example: tabs with orders 3 (hidden), 2 and 1 become pages in the order 1, 2.
            FTabControl.TabPages.AddRange(FTabItems.Where(aTabItem => aTabItem.Visible).OrderBy(aTabItem => aTabItem.Order).Select(aTabItem => aTabItem.Page).ToArray());
            if (FSelectedTabItem != null && FSelectedTabItem.Visible)
            {
                FTabControl.SelectedTab = FSelectedTabItem.Page;
            }
            FLayingOut = false;
        }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedTab is null when no page is visible.
            if (!FLayingOut && FTabControl.SelectedTab != null)
            {
                SelectTab((TabItem)FTabControl.SelectedTab.Tag);
            }
        }

        private void RaisePropertyChanged(string aPropertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(aPropertyName));
            }
        }
        #endregion
    }
}
