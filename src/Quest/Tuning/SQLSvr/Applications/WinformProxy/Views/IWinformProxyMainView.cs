/*
 * Operations the controller drives on the proxy view: tab changes, edit actions, searches, window
 * ownership and closing.
 */
using System;
using System.Waf.Applications;
using Quest.Tuning.SQLSvr.Business.Common;

namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.Views
{
  public interface IWinformProxyMainView : IView
  {
    void MainTabChanged(LabModules aSelectedModule, Boolean aAction, LabModules aPrevModule);
    void MainTabAction(MainTabActions aAction, LabModules aSelectedModule);
    void MainTabSearch(string aSearchEngine, string aSearchUrl, string aSearchContent);
    /// <summary>
    /// Receives the shell window as owner for the view's windows.
    /// </summary>
    void SetOwnerForAllWinCtrl(Object aWindow);
    void MainWndClosing();
  }
}
