/*
 * Bridges the shell's tab service and the WinForms-hosted proxy view to the SQL Server engine
 * controller. After MEF builds it, Initialize creates the engine controller with ExecuteInUI as
 * its callback into the UI, and hands MainTabAction and MainTabSearch to the shared
 * WinProxyService. Run then gives the view model its hide command and parents the proxy windows
 * under the shell. Tab changes, edit actions and searches go to the proxy view, while close
 * checks, rewrites and integration commands go to the engine controller. Shutdown disposes the
 * engine controller and releases the view model, so it must be the last call.
 */
using System;
using System.Waf.Applications;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using Quest.Tuning.Common;
using Quest.Tuning.Common.Applications.Interfaces;
using Quest.Tuning.Common.Applications.Tab;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Applications.Common.Services;
using Quest.Tuning.SQLSvr.Applications.Common.Interfaces;
using Quest.Tuning.SQLSvr.Applications.WinformProxy.Services;
using Quest.Tuning.SQLSvr.Applications.WinformProxy.ViewModels;
using Quest.Tuning.SQLSvr.Business.Common.TParaComm;
using Quest.Tuning.SQLSvr.Business.Common;
using Quest.Tuning.SQLSvr.Business.Common.Integration;
using Quest.Tuning.SQLSvr.Business.Common.Runtime;
using Quest.Tuning.Common.Business.Integration;
namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.Controllers
{
  /// <summary>
  /// NonShared means each import gets its own controller, and the constructor registers that
  /// instance with IntegrationService.
  /// </summary>
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export]
  class WinProxyMainController : Controller, IIntegration
  {
    /// <summary>
    /// Source of every part this controller resolves; exports taken for a single call are released
    /// again in finally blocks.
    /// </summary>
    private readonly CompositionContainer            FContainer;
    private Lazy<WinformProxyViewModel>              FWinViewModel;
    /// <summary>
    /// Created in Initialize, so it is null before that and after Shutdown. CanClosing, Rewrite,
    /// UpdateCSSetting and IntegrateProcess all use it.
    /// </summary>
    private TSQLSvrEngineController                  FMainController;
    private readonly Lazy<Quest.Tuning.Common.Applications.Tab.ITabService> FTabService;
    private readonly Lazy<Quest.Tuning.SQLSvr.Applications.Common.Services.IShellService> FShellService;
    private readonly DelegateCommand                 FHideSupportBundleCmd;

    #region Constructor
    [ImportingConstructor]
    internal WinProxyMainController(CompositionContainer aContainer)
    {
      FContainer = aContainer;
      FWinViewModel = FContainer.GetExport<WinformProxyViewModel>();
      FShellService = FContainer.GetExport<Quest.Tuning.SQLSvr.Applications.Common.Services.IShellService>();
      FTabService = FContainer.GetExport<Quest.Tuning.Common.Applications.Tab.ITabService>();
      FHideSupportBundleCmd = new DelegateCommand(HideSupportBundle);
      // Makes this controller reachable through IntegrationService, but IntegrateProcess needs
      // Initialize to have run first.
      IntegrationService.Instance.RegisterIntergration(this);
    }

    internal void Initialize()
    {
      // ExecuteInUI is the engine's way to ask for UI work such as switching tabs or showing an
      // error.
      FMainController = TSQLSvrEngineController.getMainController(ExecuteInUI);
      WinProxyService lWinProxyService = FContainer.GetExportedValue<WinProxyService>();
      // The shared WinProxyService exposes these delegates to other parts, and they stay null
      // until this runs.
      lWinProxyService.MainTabAction = MainTabAction;
      lWinProxyService.MainTabSearch = MainTabSearch;
    }

    internal void Run()
    {
      FWinViewModel.Value.HideSupportBundleCmd = FHideSupportBundleCmd;
      // Makes the shell window the owner of the proxy's WinForms windows.
      FWinViewModel.Value.WinProxyView.SetOwnerForAllWinCtrl(FShellService.Value.ShellView);
    }

    internal void Shutdown()
    {
      // The engine controller is disposed before the view model export is released. After this, no
      // member that uses either field may be called.
      FMainController.Dispose();
      FMainController = null;
      FContainer.ReleaseExport<WinformProxyViewModel>(FWinViewModel);
      FWinViewModel = null;
    }
    #endregion

    #region MainController;
    internal void ShowModule()
    {
      // Welcome stands in when the tab service has no selected or previous tab. For example, on
      // first display with nothing selected, the view gets (Welcome, true, Welcome).
      LabModules lSelectedModule = LabModules.Welcome;
      LabModules lPrevModule = LabModules.Welcome;

      if (FTabService.Value.SelectedTabItem != null)
        lSelectedModule = (LabModules)FTabService.Value.SelectedTabItem.Module;

      if (FTabService.Value.PrevTabItem != null)
        lPrevModule = (LabModules)FTabService.Value.PrevTabItem.Module;
      
      // Passes true here, whereas ExecuteInUI passes false with Welcome as the previous module.
      FWinViewModel.Value.WinProxyView.MainTabChanged(lSelectedModule, true, lPrevModule);

      // Puts the proxy view into the shell's content area.
      FShellService.Value.ContentView = FWinViewModel.Value.View;
    }

    internal void UnSeletedModule()
    {
    }

    /// <summary>
    /// Dispatches engine requests by TMainControllerActions, casting aObject per action to a
    /// LabModules, a MainTabActions or a String. Actions without a case, such as Main_SaveLayout,
    /// do nothing, and the result is null in every case.
    /// </summary>
    internal Object ExecuteInUI(Object aAction, Object aObject)
    {
      Object     lResult = null;
      TMainControllerActions lAction = (TMainControllerActions)aAction;

      switch (lAction)
      {
        case TMainControllerActions.Main_OpenTab:
        case TMainControllerActions.Main_ChangeTab:
          {
            LabModules lModule = (LabModules)aObject;
            // Selecting the tab first keeps the tab service and the proxy view on the same module.
            FTabService.Value.PerformSelectTabModule(lModule);
            FWinViewModel.Value.WinProxyView.MainTabChanged(lModule, false, LabModules.Welcome);
          }
          break;
        case TMainControllerActions.Main_ShowPreference_QueueExeCriteria:
        case TMainControllerActions.Main_ShowPreference_OptimizeOptimizeIL:
        case TMainControllerActions.Main_ShowPreference_OptimizeIndexIL:
        case TMainControllerActions.Main_ShowPreference_OptimizePlanControl:
        case TMainControllerActions.Main_ShowPreference_Parameterized:
          MainTabAction((MainTabActions)aObject);
          break;
        case TMainControllerActions.Main_ShowMessage:
          {
            // Both services are fetched for this call alone and released in finally, even if
            // ShowError throws.
            Lazy<IShowMessageService> lMessageService  = FContainer.GetExport<IShowMessageService>();
            Lazy<Quest.Tuning.SQLSvr.Applications.Common.Services.IShellService> lIShellService = FContainer.GetExport<Quest.Tuning.SQLSvr.Applications.Common.Services.IShellService>();

            try
            {
              lMessageService.Value.ShowError(lIShellService.Value.ShellView, (String)aObject);
            }
            finally
            {
              FContainer.ReleaseExport(lMessageService);
              FContainer.ReleaseExport(lIShellService);
            }
          }
          break;
      }

      return lResult;
    }

    /// <summary>
    /// Receives edit actions through WinProxyService and preference requests from ExecuteInUI.
    /// </summary>
    public void MainTabAction(MainTabActions aAction)
    {
      switch (aAction)
      {
        case MainTabActions.ACTION_EDIT_COPY:
        case MainTabActions.ACTION_EDIT_SEARCH:
          // Copy and search go to the module of the selected tab, so a tab must be selected.
          FWinViewModel.Value.WinProxyView.MainTabAction(aAction, (LabModules)FTabService.Value.SelectedTabItem.Module);
          break;
        case MainTabActions.ACTION_EDIT_SELECT_ALL:
        // Select all and any unlisted action are sent with Welcome as the module.
        default:
          FWinViewModel.Value.WinProxyView.MainTabAction(aAction, LabModules.Welcome);
          break;
        case MainTabActions.ACTION_HIDE_SUPPORT_BUNDLE:
          // This action turns the support bundle on: it sends the settings command and enables log
          // file writing, which HideSupportBundle undoes.
          ShowSupportBundle();
          break;
      }
    }

    private void ShowSupportBundle()
    {
      UpdateCSSetting();
      TParaDebug.Instance.WriteToLogFile = true;
    }

    private void UpdateCSSetting()
    {
      // A fixed command message, sent both when the support bundle is shown and when it is hidden.
      String lMessage = "<Command Name=\"CSUpdateSetting\"></Command>";
      FMainController.ProcessUIRequest(TMainUIActions.Main_UpdateCSSetting, lMessage);
    }

    /// <summary>
    /// Bound through the view model's HideSupportBundleCmd. It hides the support bundle tab,
    /// returns to the previous tab (which must exist), sends the settings command and stops log
    /// file writing.
    /// </summary>
    private void HideSupportBundle()
    {
      FTabService.Value.SetModuleVisibility(LabModules.SupportBundle, false);
      FTabService.Value.PerformSelectTabModule((LabModules)FTabService.Value.PrevTabItem.Module);
      UpdateCSSetting();
      TParaDebug.Instance.WriteToLogFile = false;
    }

    public void MainTabSearch(string aSearchEngine, string aSearchUrl, string aSearchContent)
    {
      FWinViewModel.Value.WinProxyView.MainTabSearch(aSearchEngine, aSearchUrl, aSearchContent);
    }

    internal void Closing()
    {
      FWinViewModel.Value.WinProxyView.MainWndClosing();
    }

    internal bool CanClosing()
    {
      String lMessage = "<Command>CloseModule</Command>";
      // The engine decides whether all tabs may close; its answer is cast to Boolean and returned
      // unchanged.
      Boolean lResult = ((Boolean)FMainController.ProcessUIRequest(TMainUIActions.Main_CloseAllTab, lMessage));

      if (lResult == true)
      {
        Lazy<Quest.Tuning.Common.Applications.Tab.ITabService> lTabSerrvice  = FContainer.GetExport<Quest.Tuning.Common.Applications.Tab.ITabService>();
        try
        {
          // Only when closing is allowed is a visible support bundle tab hidden; a missing or
          // already hidden tab is left alone.
          ITabItem lSupprotBundle = lTabSerrvice.Value.FindTabItem(LabModules.SupportBundle);

          if (lSupprotBundle != null)
          {
            if (lSupprotBundle.Visible)
              lTabSerrvice.Value.SetModuleVisibility(LabModules.SupportBundle, false);
          }
        }
        finally
        {
          FContainer.ReleaseExport(lTabSerrvice);
        }
      }
      return lResult;
    }
    #endregion

    #region QAIT
    /// <summary>
    /// Starts the engine's Rewrite workflow with the given SQL text.
    /// </summary>
    public void Rewrite(String aSQLText)
    {
      FMainController.ProcessWorkflow(Workflow.Rewrite, aSQLText);
    }
    #endregion

    #region IIntergration
    /// <summary>
    /// Accepts seven QAITFeature values and eight WorkflowControllerCommandType values, with
    /// POSTING having no feature counterpart. Any other value or type gives false; for example,
    /// QAIT_REWRITE gives true and a string gives false.
    /// </summary>
    bool IIntegration.IsSupportedCommand(Object aCommand)
    {
      bool lresult = false;

      if (aCommand is QAITFeature)
      {
        QAITFeature lQAITFeature = (QAITFeature)aCommand;
        if (lQAITFeature == QAITFeature.QAIT_CHECKPLAN ||
            lQAITFeature == QAITFeature.QAIT_BUFFERANALYSIS ||
            lQAITFeature == QAITFeature.QAIT_COMPARESIM ||
            lQAITFeature == QAITFeature.QAIT_COMMITSTATEMENT ||
            lQAITFeature == QAITFeature.QAIT_REWRITE ||
            lQAITFeature == QAITFeature.QAIT_ROWBASEDCODE ||
            lQAITFeature == QAITFeature.QAIT_CPUUPLOAD)
          lresult = true;  
      }
      else if (aCommand is WorkflowControllerCommandType)
      {
        WorkflowControllerCommandType lWCT = (WorkflowControllerCommandType) aCommand;

        if (lWCT == WorkflowControllerCommandType.CHECKPLAN ||
            lWCT == WorkflowControllerCommandType.BUFFERANALYSIS ||
            lWCT == WorkflowControllerCommandType.COMPARESIM ||
            lWCT == WorkflowControllerCommandType.COMMITSTATEMENT ||
            lWCT == WorkflowControllerCommandType.REWRITE ||
            lWCT == WorkflowControllerCommandType.ROWBASEDCODE ||
            lWCT == WorkflowControllerCommandType.POSTING ||
            lWCT == WorkflowControllerCommandType.CPUUPLOAD)
          lresult = true;
      }
      return lresult;
    }

    Object IIntegration.IntegrateProcess(Object aCommand, Object aMessage)
    {
      // Every integration command goes to the engine, and its result is returned as is.
      return FMainController.ExecuteQAIT(aCommand, aMessage);
    }
    #endregion
  }
}
