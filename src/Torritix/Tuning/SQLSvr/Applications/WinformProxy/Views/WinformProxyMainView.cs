/*
 * A user control exported as IWinformProxyMainView, with a new instance for each import. It shows
 * the selected module's name and the last main-tab action in two labels. It also keeps the owner
 * window, whose owned forms it closes when the main window closes.
 */
using System.ComponentModel.Composition;
using System.Windows.Forms;

using Torritix.Tuning.Common.Business.StatusBar;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Views
{
    /// <summary>
    /// The module's view: the selected module and the last main-tab action.
    /// </summary>
    [Export(typeof(IWinformProxyMainView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class WinformProxyMainView : UserControl, IWinformProxyMainView
    {
        #region Fields -- Private
        private readonly Label FModuleLabel = new Label { Name = "FModuleLabel", Dock = DockStyle.Top };
        private readonly Label FActionLabel = new Label { Name = "FActionLabel", Dock = DockStyle.Top };
        private Form FOwnerWindow;
        #endregion

        #region Constructors
        public WinformProxyMainView()
        {
            Controls.Add(FActionLabel);
            // Both labels dock to the top; the one added last is laid out first, so the module
            // label sits above the action label.
            Controls.Add(FModuleLabel);
        }
        #endregion

        /// <summary>
        /// The shell window, owner of the windows that the view opens.
        /// </summary>
        public Form OwnerWindow
        {
            get { return FOwnerWindow; }
        }

        #region IWinformProxyMainView
        /// <summary>
        /// Only the selected module is shown; the previous module and the status bar provider are
        /// not used.
        /// </summary>
        public void MainTabChanged(LabModules aSelectedModule, LabModules aPrevModule, IStatusBarProvider aStatusBarProvider)
        {
            FModuleLabel.Text = aSelectedModule.ToString();
        }

        public void MainTabAction(MainTabActions aAction, LabModules aSelectedModule)
        {
            // For example, OpenKMNews on _scanner gives "OpenKMNews _scanner".
            FActionLabel.Text = aAction + " " + aSelectedModule;
        }

        public void MainTabShown(LabModules aModule)
        {
            FModuleLabel.Text = aModule.ToString();
        }

        public void UnSelectedTab(LabModules aUnSelectedModule)
        {
            FModuleLabel.Text = string.Empty;
        }

        public void SetOwnerForAllWinCtrl(object aWindow)
        {
            // Must be called with a Form before MainWndClosing, which reads FOwnerWindow without a
            // check. A value that is not a Form throws InvalidCastException.
            FOwnerWindow = (Form)aWindow;
        }

        public void MainWndClosing()
        {
            foreach (Form window in FOwnerWindow.OwnedForms)
            {
                window.Close();
            }
        }
        #endregion
    }
}
