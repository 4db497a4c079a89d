/*
 * Bridges the SQL Server engine controller and the WinForms-hosted proxy view inside a
 * composition-based shell. The constructor registers the controller for integration. Initialize
 * creates the engine controller with ExecuteInUI as its callback and hands MainTabAction to the
 * shared WinProxyService. Run makes the shell window the owner of the proxy's controls, and
 * Shutdown disposes the engine controller and releases the view model. Tab changes reach the view
 * through ShowModule and UnSeletedModule, while integration commands pick a target module, switch
 * the main tab to it and may then run an engine workflow.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Torritix.Tuning.Common.Applications.Interfaces;
using Torritix.Tuning.Common.Applications.Tab;
using Torritix.Tuning.Common.Business;
using Torritix.Tuning.Common.Business.Integration;
using Torritix.Tuning.Common.Business.StatusBar;
using Torritix.Tuning.Common.Foundation.Utils;
using Torritix.Tuning.SQLSvr.Applications.Common.Interfaces;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy.Services;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy.ViewModels;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy.Views;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Business.Common.Integration;
using Torritix.Tuning.SQLSvr.ConnectionPoolWrapper;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Controllers
{
    /// <summary>
    /// NonShared means every import of this export builds a new controller, and each new one
    /// registers itself with IntegrationService in its constructor.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    class WinProxyMainController : System.Waf.Applications.Controller, IIntegration
    {
        private readonly CompositionContainer FContainer;
        /// <summary>
        /// Not readonly because Shutdown releases this export and sets it to null, so every member
        /// that reaches the view must run before Shutdown.
        /// </summary>
        private Lazy<WinformProxyViewModel> FWinViewModel;
        /// <summary>
        /// Null until Initialize runs; IntegrateProcess, CanClosing and Shutdown all dereference
        /// it, so Initialize must come first.
        /// </summary>
        private TSQLSvrEngineController FMainController;
        private readonly Lazy<ITabService> FTabService;
        private readonly Lazy<IShellService> FShellService;
        private readonly string FTabServiceSelectedItemPropertyName = string.Empty;

        [ImportingConstructor]
        internal WinProxyMainController(CompositionContainer aContainer)
        {
            FContainer = aContainer;
            // GetExport returns Lazy wrappers, so the view model, shell service and tab service
            // are only created on first access to Value.
            FWinViewModel = FContainer.GetExport<WinformProxyViewModel>();
            FShellService = FContainer.GetExport<IShellService>();
            FTabService = FContainer.GetExport<ITabService>();
            // Registers this instance with the integration service as an IIntegration
            // implementation.
            IntegrationService.Instance.RegisterIntergration(this);
            FTabServiceSelectedItemPropertyName = CommonUtils.GetPropertyName(() => FTabService.Value.SelectedTabItem);
        }

        #region Methods

        internal void Initialize()
        {
            // The engine controller receives ExecuteInUI as its callback, through which it sends
            // workflow commands and messages back to this controller.
            FMainController = TSQLSvrEngineController.getMainController(ExecuteInUI);
            var winProxyService = FContainer.GetExportedValue<WinProxyService>();
            // WinProxyService is Shared, so all its importers call through this one delegate, and
            // a later Initialize on another controller overwrites it.
            winProxyService.MainTabAction = MainTabAction;
          
        }

        internal void Run()
        {
            // Passes the shell window so the proxy view can set it as the owner of its WinForms
            // controls.
            FWinViewModel.Value.WinProxyView.SetOwnerForAllWinCtrl(FShellService.Value.ShellView);
        }

        internal void Shutdown()
        {
            // The engine is disposed before the view model export is released, and afterwards both
            // fields are null.
            FMainController.Dispose();
            FMainController = null;
            FContainer.ReleaseExport(FWinViewModel);
            FWinViewModel = null; 
        }
        internal void ShowModule()
        {
            // The selected tab's Tag must hold a LabModules value, or the cast throws.
            ShowModule((LabModules)FTabService.Value.SelectedTabItem.Tag);
        }
        private void ShowModule(LabModules _ChangeTab)
        {
            // With no previous tab, as on the first switch, the view is told the change comes from
            // Top.
            var aFromModule = LabModules.Top;
            if (FTabService.Value.PrevTabItem != null)
            {
                aFromModule = (LabModules)FTabService.Value.PrevTabItem.Tag; 
            }
            // MainTabChanged runs before the view becomes the shell's content and MainTabShown
            // only after; the shell service is passed as the status bar provider.
            FWinViewModel.Value.WinProxyView.MainTabChanged(_ChangeTab, aFromModule,FShellService.Value);
            FShellService.Value.ContentView = FWinViewModel.Value.View;
            FWinViewModel.Value.WinProxyView.MainTabShown(_ChangeTab);
        }

        internal void UnSeletedModule()
        {
            // Reads the previous tab without a null check, so this is only valid once a tab change
            // has set PrevTabItem.
            FWinViewModel.Value.WinProxyView.UnSelectedTab((LabModules)FTabService.Value.PrevTabItem.Tag);

        }
        /// <summary>
        /// Dispatches callbacks from the engine. Some workflow commands go to the integration
        /// service, the Open commands become main tab actions, and Main_ShowMessage shows aObject
        /// as an error over the shell window. Unmatched values and other action types are ignored,
        /// and the result is null for every input.
        /// </summary>
        internal object ExecuteInUI(object aAction, object aObject)
        {
            object ret = null;

            if (aAction is WorkflowControllerCommandType)
            {
                var Command = (WorkflowControllerCommandType)aAction;
                switch (Command)
                {
                    case WorkflowControllerCommandType.RewriteQuery:
                    case WorkflowControllerCommandType.PublishCode:
                    case WorkflowControllerCommandType.PublishQuery:
                    case WorkflowControllerCommandType.ViewCachePlan:
                    case WorkflowControllerCommandType.OptimizeIndex:
                    case WorkflowControllerCommandType.ViewRepoDependency:
                    case WorkflowControllerCommandType.ViewRepoAlerts:
                        IntegrationService.Instance.Integrate(aAction, aObject);
                        break;
                    case WorkflowControllerCommandType.OpenKMData:
                        MainTabAction(MainTabActions.OpenKMQueryView );
                        break;
                    case WorkflowControllerCommandType.OpenKMPublish:
                        MainTabAction(MainTabActions.OpenKMPublish);
                        break;
                    case WorkflowControllerCommandType.OpenKMNews:
                        MainTabAction(MainTabActions.OpenKMNews);
                        break;
                    case WorkflowControllerCommandType.OpenSMData:
                        MainTabAction(MainTabActions.OpenSMData);
                        break;
                    case WorkflowControllerCommandType.OpenCacheWatch:
                        MainTabAction(MainTabActions.OpenCacheWatch);
                        break;
                }
            }
            else if (aAction is TMainControllerActions)
            {
                var Command = (TMainControllerActions)aAction;

                switch (Command)
                {
                    case TMainControllerActions.Main_ShowMessage:
                        // Fresh exports are taken for each message instead of the cached
                        // FShellService; aObject must be the message string, or the cast throws.
                        var showMessageService = FContainer.GetExport<IShowMessageService>();
                        var shellService = FContainer.GetExport<IShellService>();
                        showMessageService.Value.ShowError(shellService.Value.ShellView,(string)aObject );
                        break;


                }
            }

            return ret;
        }
 
        private void PerformSelectTabModule(LabModules _ChangeTab)
        {
            FTabService.Value.PerformSelectTabModule(_ChangeTab);

        }
        #endregion
 

        /// <summary>
        /// Update Main combobox tab, toolbar, statubar according to selectedTab
        /// </summary>
        public void MainTabAction(MainTabActions aAction)
        {
            // Example: ConnectMainData with the Repo tab selected calls the view with
            // (ConnectMainData, Repo), while any other action, such as OpenKMNews, is sent with
            // Top.
            switch (aAction)
            {
                case MainTabActions.ConnectMainData:
                    FWinViewModel.Value.WinProxyView.MainTabAction(aAction, (LabModules)FTabService.Value.SelectedTabItem.Tag);
                    break;
                default:
                    FWinViewModel.Value.WinProxyView.MainTabAction(aAction, LabModules.Top);
                    break;
            }
        }
 
        internal void Closing()
        {
            // Only forwards to the view; whether closing may proceed is decided separately by
            // CanClosing.
            FWinViewModel.Value.WinProxyView.MainWndClosing();
        }
        
        internal bool CanClosing()
        {
          string CloseTabCmd = "<Command>CloseModule</Command>";

          // The engine decides whether all tabs may close. Its result is unboxed as bool, so
          // ProcessUIRequest must return a boxed bool here.
          bool ret = (bool)FMainController.ProcessUIRequest(TMainUIActions.Main_CloseAllTab,CloseTabCmd );
          if(ret )
          {
              // A separate tab service export is fetched here and released in the finally block,
              // even if finding or hiding the tab throws.
              var tabService = FContainer.GetExport<ITabService>();
              try
              {

                  // The Cmd tab is hidden only after a successful close, and only when it exists
                  // and is visible.
                  var TabItem = tabService.Value.FindTabItem(LabModules.Cmd);
                  if (TabItem != null && TabItem.Visible)
                  {
                      tabService.Value.SetTabVisibility(LabModules.Cmd, false);
                  }
              }
              finally
              {
                  FContainer.ReleaseExport(tabService);
              }
 
          }
          return ret;

        }

        #region IIntegration

        /// <summary>
        /// Accepts six QAITFeature values and thirteen WorkflowControllerCommandType values;
        /// anything else, including objects of other types, yields false.
        /// </summary>
        bool IIntegration.IsSupportedCommand(object aCommand)
        {
            bool ret = false;
            if (aCommand is QAITFeature)
            { 
                var Command = (QAITFeature)aCommand;
                switch (Command)
                {
                    case QAITFeature.AlertDrillDown:
                    case QAITFeature.PerformanceAdvisor:
                    case QAITFeature.RewriteQueryList:
                    case QAITFeature.Repository:
                    case QAITFeature.TEA_DG:
                    case QAITFeature.TEA_CMD:
                        ret = true;
                        break;
                }

            }
            else if(aCommand is WorkflowControllerCommandType)
            {
                var Command = (WorkflowControllerCommandType)aCommand;
                switch (Command)
                {
                    case WorkflowControllerCommandType.RewriteQuery:
                    case WorkflowControllerCommandType.PublishCode:
                    case WorkflowControllerCommandType.PublishQuery:
                    case WorkflowControllerCommandType.SaveQuery:
                    case WorkflowControllerCommandType.RunExplain:
                    case WorkflowControllerCommandType.ViewCachePlan:
                    case WorkflowControllerCommandType.OptimizeIndex:
                    case WorkflowControllerCommandType.BatchOptimize:
                    case WorkflowControllerCommandType.ViewHistory:
                    case WorkflowControllerCommandType.AnalyzeStatements:
                    case WorkflowControllerCommandType.ViewRepoDependency:
                    case WorkflowControllerCommandType.ViewRepoDepTree:
                    case WorkflowControllerCommandType.TEAVisibility:
                        ret = true;
                        break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Maps a command to a target module, switches the main tab there if it is not already
        /// selected, then runs the chosen engine workflow if there is one. A module of Top means no
        /// target, and then neither step runs. Returns the engine result only for TEAVisibility,
        /// and null otherwise.
        /// </summary>
        object IIntegration.IntegrateProcess(object aCommand, object aMessage)
        {
            var module =   LabModules.Top;
            Action onFinished = null; 
            if (aCommand is WorkflowControllerCommandType)
            {
                var Command = (WorkflowControllerCommandType)aCommand;
                if (Command == WorkflowControllerCommandType.TEAVisibility)
                { 
                    // TEAVisibility skips tab selection entirely and returns the engine result
                    // directly.
                    return FMainController.ExecuteQAIT(Command, aMessage);
                }
                switch (Command)
                {
                    case WorkflowControllerCommandType.AnalyzeStatements:
                    case WorkflowControllerCommandType.ViewRepoDependency:
                    case WorkflowControllerCommandType.ViewRepoDepTree:
                        module = LabModules.Repo;
                        break;

                    case WorkflowControllerCommandType.RewriteQuery:
                    case WorkflowControllerCommandType.PublishCode:
                    case WorkflowControllerCommandType.PublishQuery:
                    case WorkflowControllerCommandType.SaveQuery:
                    case WorkflowControllerCommandType.RunExplain:
                    case WorkflowControllerCommandType.ViewCachePlan:
                    case WorkflowControllerCommandType.OptimizeIndex:
                    case WorkflowControllerCommandType.BatchOptimize:
                    case WorkflowControllerCommandType.ViewHistory:
                        module = LabModules.QAIT;
                        break;
                }
                // RewriteQuery only switches to the QAIT tab, while other mapped commands are
                // replayed to the engine after the switch. Example: OptimizeIndex selects QAIT and
                // then calls ExecuteQAIT(OptimizeIndex, aMessage). Commands with no module, such
                // as OpenKMNews, leave Top, so their workflow is never run.
                if (Command != WorkflowControllerCommandType.RewriteQuery)
                {
                    onFinished = () => FMainController.ExecuteQAIT(aCommand, aMessage);
                }


            }
            else if (aCommand is QAITFeature)
            {
                var Command = (QAITFeature)aCommand;
                switch (Command)
                {
                    case QAITFeature.AlertDrillDown:
                    case QAITFeature.PerformanceAdvisor:
                    case QAITFeature.RewriteQueryList:
                        module = LabModules.QAIT;
                        break;
                    case QAITFeature.Repository:
                        module = LabModules.Repo;
                        break;
                    case QAITFeature.TEA_DG:
                        module = LabModules.DataGov;
                        break;
                    case QAITFeature.TEA_CMD:
                        module = LabModules.Repo;
                        break;
                }
                // Example: TEA_DG selects DataGov but maps to None, so only the tab changes;
                // AlertDrillDown selects QAIT and then runs OpenWorkflow_ShowAlert.
                var WFCommand = QAITFeatureToWorkflowCommand(Command);
                if (WFCommand != WorkflowControllerCommandType.None)
                {
                    onFinished = () => FMainController.ExecuteQAIT(WFCommand, aMessage);
                }
            }
            if (module != LabModules.Top)
            { 
                
                     // The tab is selected only when the current Tag differs from the target, so a
                     // module that is already shown is not selected again.
                     if (!FTabService.Value.SelectedTabItem.Tag.Equals(module))
                    {
                        PerformSelectTabModule(module);
                    }
                
                // The workflow runs only after the tab selection step.
                if (onFinished != null)
                {
                    onFinished(); 
                }
            }
            return null;
        }
        /// <summary>
        /// Only four features have a workflow. TEA_DG, TEA_CMD and any other value give None, which
        /// IntegrateProcess treats as no workflow.
        /// </summary>
        WorkflowControllerCommandType QAITFeatureToWorkflowCommand(QAITFeature aQAIT)
        {
            var ret = WorkflowControllerCommandType.None;
            switch (aQAIT)
            {
                
                case QAITFeature.AlertDrillDown:
                    ret = WorkflowControllerCommandType.OpenWorkflow_ShowAlert;
                    break;
                case QAITFeature.PerformanceAdvisor:
                    ret = WorkflowControllerCommandType.OpenWorkflow_Rewrite;
                    break;
                case QAITFeature.RewriteQueryList:
                    ret = WorkflowControllerCommandType.OpenWorkflow_ShowCandidate;
                    break;
                case QAITFeature.Repository:
                    ret = WorkflowControllerCommandType.AnalyzeStatements;
                    break;
            }
            return ret;
        }
        #endregion
    }

}
