/*
 * Contract the WinForms proxy view implements for the controller: tab changes, shown and
 * unselected tabs, main tab actions, window ownership and main window closing. The controller
 * calls MainTabChanged before MainTabShown.
 */
using System.Waf.Applications;
using System.Windows;
using Torritix.Tuning.Common.Applications.Interfaces;
using Torritix.Tuning.Common.Business.StatusBar;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Views
{
    public interface IWinformProxyMainView : IView 
    {
        void MainTabChanged(LabModules aSelectedModule, LabModules aPrevModule, IStatusBarProvider aStatusBarProvider);

        void MainTabAction(MainTabActions aAction, LabModules aSelectedModule);
        void MainTabShown(LabModules aModule);
        void UnSelectedTab(LabModules aUnSelectedModule);
        void SetOwnerForAllWinCtrl(object aWindow);
        void MainWndClosing();
    }

 
}
