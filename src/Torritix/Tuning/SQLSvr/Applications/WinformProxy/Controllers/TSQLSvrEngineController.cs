/*
 * Acts as the WinForms-proxy workflow controller, built as a single shared instance and plugged
 * into the TWinBaseController request pipeline. Most pipeline hooks are overridden to return null,
 * zero, an empty string or nothing. The real work is in two places. ProcessUIRequest handles the
 * close-all-tabs request by polling every module through broadcasts and deciding whether the
 * application may terminate. ExecuteQAIT routes workflow commands to the create-what-if-index or
 * scanner controllers, or broadcasts them, after passing each one through
 * ProcessUsageStatisticsCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Waf.Applications;
using System.Windows;

using Torritix.Tuning.Common;
using Torritix.Tuning.Common.Business;
using Torritix.Tuning.Common.Foundation;

using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Common;
using Torritix.Tuning.SQLSvr.ConnectionPoolWrapper;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Controllers
{
    /// <summary>
    /// Registered with the base controller under the _winformProxy message location. Instances come
    /// only from getMainController, because the constructor is private.
    /// </summary>
    class TSQLSvrEngineController : TWinBaseController
    {
        #region Fields

        /// <summary>
        /// Holds the one shared instance. It stays null until the first getMainController call and
        /// is never reset in this class.
        /// </summary>
        static private TSQLSvrEngineController FMainController = null;

        #endregion

        #region Construction
        /***************************************************************************************
         * Constructor for the main controller.                                                       *
        ***************************************************************************************/
        private TSQLSvrEngineController(Common.Business.TExecuteInUI aExecuteInUI)
            : base(TMessageLocation._winformProxy, aExecuteInUI, 1)
        {
            // Registers TConnectionManager.CheckConnProfile with the base controller as the
            // dispatcher profile check, so it is in place before any request reaches this
            // instance.
            SetDispatcherProfileCheckDelegate(TConnectionManager.CheckConnProfile);
        }

        /***************************************************************************************
         * This static function is for getting the main controller, you must call this function for      *
         * getting the main controller. The singleton design pattern.                              *
        ***************************************************************************************/
        static public TSQLSvrEngineController getMainController(Common.Business.TExecuteInUI aExecuteInUI)
        {
            // Lazy creation. The aExecuteInUI argument is used only on the very first call; later
            // calls return the existing instance and ignore whatever delegate they pass.
            if (FMainController == null)
            {
                FMainController = new TSQLSvrEngineController(aExecuteInUI);
            }

            return FMainController;
        }
        #endregion 

        #region ProcessRequest - Override method
        /***************************************************************************************
         * Processing a create COM object.                                                            *
        ***************************************************************************************/
        public override TSQLTuningBaseCOMWrapper[] ProcessCreateActualCOM()
        {
            // No COM engines are created by this controller, so the base receives null instead of
            // an array.
            return null;
        }


        /* @copydoc Torritix.Tuning.Common.TWinBaseController.ProcessUpdateActiveTab(string) */
        public override void ProcessUpdateActiveTab( string aXML)
        {
        }

        /***************************************************************************************
         * Dispatcher linkup.                                                                         *
        ***************************************************************************************/
        public override object ProcessUIRequest_DispatcherLinkup(object aCommand, object aMessage)
        {
            // Dispatcher linkup is not handled here, and the result is always null.
            return null;
        }

        /***************************************************************************************
         * Processing a UI request.                                                                   *
        ***************************************************************************************/
        public override object ProcessUIRequest(Object aCommand, Object aMessage)
        {
            // The direct cast requires aCommand to be a boxed TMainUIActions; any other type
            // throws InvalidCastException before the switch.
            TMainUIActions command = (TMainUIActions)aCommand;

            switch (command)
            {
                case TMainUIActions.Main_CloseAllTab:

                    // Asks every module whether it may terminate. Each non-null entry in the
                    // returned array is expected to be a WFSProgramTerminate; null entries are
                    // skipped below.
                    object[] msgRtnList = ExecuteInBroadcastImmediately(WorkflowControllerCommandType._agAllowToTerminate, aMessage);

                    // Running choice of which refusing tab to show. It starts at _undefined so
                    // that the first refusal is always taken by ShowTabByOrder.
                    TMessageLocation allowedToTerminate = TMessageLocation._undefined;

                    WFSProgramTerminate aProgramTerminate = new WFSProgramTerminate();

                    List<string> cTabNames = new List<string>();

                    foreach (object o in msgRtnList)
                    {
                        if (o != null)
                        {
                            aProgramTerminate = (WFSProgramTerminate)o;
                            if (!aProgramTerminate.AllowedToTerminate)
                            {
                                // The refusing module's location is kept as its enum name, so that
                                // it can be parsed back into a TMessageLocation when the message
                                // is built.
                                cTabNames.Add(aProgramTerminate.MessageFrom.ToString());

                                // Folds each refusal into the current choice by priority. Example:
                                // refusals from _scanner and then _sqlTuning go _undefined →
                                // _scanner → _sqlTuning.
                                allowedToTerminate = ShowTabByOrder(allowedToTerminate, aProgramTerminate.MessageFrom);
                            }
                        }
                    }

                    TMessageLocation incompletedTab;
                    // Any refusal blocks termination. The else branch is reached only when every
                    // non-null reply allowed it, or when all replies were null.
                    if (cTabNames.Count > 0)
                    {
                        StringBuilder allTabs = new StringBuilder();

                        bool allMsgDisplay = true;
                        foreach (string tName in cTabNames)
                        {
                            // Case-insensitive parse of the stored name. It round-trips the
                            // ToString value taken from MessageFrom.
                            incompletedTab = (TMessageLocation)Enum.Parse(typeof(TMessageLocation), tName, true);
                            // A refusal from _createWhatIfIndex stops the list and suppresses the
                            // message entirely. Example: names [_sqlTuning, _createWhatIfIndex]
                            // append the SQL tuning line, then break, so nothing is shown, but the
                            // method still returns false.
                            if (incompletedTab == TMessageLocation._createWhatIfIndex)
                            {
                                allMsgDisplay = false;

                                break;
                            }

                            // Each refusing module becomes an indented line with its
                            // product-module text. MessageLocationToProductModule throws for any
                            // location other than _sqlTuning, _scanner or _createWhatIfIndex.
                            allTabs.AppendLine("   " + TProductModule_ToString.Text(MessageLocationToProductModule(incompletedTab)));
                        }

                        allTabs.AppendLine();
                        // A blank line, then the resource footer, ends the message after the list
                        // of modules.
                        allTabs.AppendLine(rcWinProxyApp.ClosingMsgFooter);

                        if (allMsgDisplay)
                            ExecuteInUI(TMainControllerActions.Main_ShowMessage, allTabs.ToString());

                        // Returns a boxed false, which tells the caller that closing must not go
                        // ahead.
                        return false;
                    }
                    else
                    {
                        // Second round of polling, which runs only when no module refused. Here a
                        // non-null true reply from any module means "do not close".
                        object[] msg2ndRtnList = ExecuteInBroadcastImmediately(WorkflowControllerCommandType._agAllowToTerminateUsageStatistics, aMessage);

                        bool isClose = true;
                        foreach (object o in msg2ndRtnList)
                        {
                            // The first true reply is enough to veto the close. Null replies and
                            // false replies are ignored, and the cast expects each non-null entry
                            // to be a boxed bool.
                            if (o != null && ((bool)o))
                            {
                                isClose = false;

                                break;
                            }
                        }

                        if (isClose)
                        {
                            // The clear-system broadcast is sent only after both polling rounds
                            // pass, and before true is returned, so modules release their state
                            // before the application closes.
                            ExecuteInBroadcastImmediately(WorkflowControllerCommandType._agClearSystem, aMessage);
                            return true;
                        }
                        else
                            return false;
                    }
            }

            // Every TMainUIActions value other than Main_CloseAllTab ends up here.
            throw new NotImplementedException();
        }

        /***************************************************************************************
         * Process UI message for dispatcher.                                                         *
        ***************************************************************************************/
        public override object ProcessUIRequest_Dispatcher(object aCommand, object aMessage)
        {
            // Dispatcher UI messages are not handled, and null is returned.
            return null;
        }

        /* @copydoc Torritix.Tuning.Common.TWinBaseController.ProcessControllerRequest(object, object) */
        public override object ProcessControllerRequest(object aCommand, object aMessage)
        {
            // The cast throws InvalidCastException unless aCommand is a
            // WorkflowControllerCommandType, so only workflow commands reach the UI delegate.
            WorkflowControllerCommandType cWfsCommand = (WorkflowControllerCommandType)aCommand;

            // The request is run in the UI.
            return ExecuteInUI(aCommand, aMessage);
        }

        /***************************************************************************************
         * Process a broadcast request.                                                               *
        ***************************************************************************************/
        public override object ProcessBroadcastRequest(Object aCommand, Object aMessage)
        {
            // Broadcasts addressed to this controller have no effect and return null.
            return null;
        }
        /***************************************************************************************
         * Process related with XML.                                                                  *
        ***************************************************************************************/
        public override string ProcessGetXML(object aCommand, object aMessage, TGetXMLType aGetXMLType)
        {
            // No XML is produced for any command or XML type.
            return "";
        }

        /***************************************************************************************
         * Process OnCompleteHandle event.                                                           *
        ***************************************************************************************/
        public override void ProcessOnCompleteHandle(ref object aCommand, ref object aMessage, string aXMLReturn, TActionInDispatcher DispatcherAction)
        {
            // Both ref arguments are reset to null, so the caller's own command and message
            // variables are cleared once completion is handled.
            aCommand = null;
            aMessage = null;
        }

        /***************************************************************************************
         * Process OnProgressHandle event.                                                           *
        ***************************************************************************************/
        public override void ProcessOnProgressHandle(object aCommand, object aMessage, string aXMLReturn, TActionInDispatcher DispatcherAction)
        {

        }

        /***************************************************************************************
         * Process request from engine controller.                                                    *
        ***************************************************************************************/
        public override string ProcessEngineRequest(Object aCommand, Object aMessageSend, string aMessageReturn)
        {
            // Throws only when command and sent message are both null and the return value is not
            // the empty string. A null aMessageReturn also satisfies the check, so it throws with
            // nothing appended to the text. In every other case the fixed completion XML is
            // returned.
            if (aCommand == null && aMessageSend == null && aMessageReturn != "")
                throw new System.Exception("Module not found when Activating the module in main controller - " + aMessageReturn);

            return "<OpenModule>Complete</OpenModule>";
        }

        /***************************************************************************************
         * Get pre pro process.                                                                       *
        ***************************************************************************************/
        public override void ProcessGetPreProcInfo(object aCommand, object aMessage, out object aPreCommand, out object aPreMessage)
        {
            // No pre-processing step is requested: both out values are set to null.
            aPreCommand = null;
            aPreMessage = null;
        }

        /// <summary>
        /// Takes no action for the pre-process result.
        /// </summary>
        public override void ProcessHandlePrePrcess(object aCommand, object aMessage, object aMsgRtn)
        {

        }

        /***************************************************************************************
         * Pause all dispatcher.                                                                      *
        ***************************************************************************************/
        public override void ProcessPauseRequest(object aCommand, object aMessage, object aDispatcherList)
        {

        }

        /***************************************************************************************
         * Abort process needs be done aftee Abort (So called ProcessAbortHandle in the main controller)
        ***************************************************************************************/
        public override void ProcessAbortHandle(object aDispatcherList)
        {
        }
        /***************************************************************************************
         * Abort all dispatcher.                                                                      *
        ***************************************************************************************/
        public override void ProcessAbortRequest(object aCommand, object aMessage, object aDispatcherList)
        {

        }
        /***************************************************************************************
         * Get dispatcher queue number.                                                               *
        ***************************************************************************************/
        public override int ProcessGetDispatcherQueue(object aCommand, object aContext)
        {
            // Always reports zero queued dispatcher items.
            return 0;
        }

        /***************************************************************************************
         * Get engine queue number.                                                                   *
        ***************************************************************************************/
        public override int ProcessGetEngineQueue(Object aCommand, TSQLTuningBaseCOMWrapper[] aEngineList)
        {
            // Always reports zero queued engine items, whatever engine list is given.
            return 0;
        }
        #endregion

        #region Public interface

        /**
         * Issue a command to the WorkflowController
         * @param aCommand	The controller action to be performed
         * @param aMessage	The message to be passed to the controller
         */
        public string ExecuteQAIT(object aCommand, object aMessage)
        {
            // The only value ever returned. Every successful path returns the empty string, and
            // unsupported input throws instead.
            string ReturnValue = "";

            // A non-workflow command object goes to the else branch and throws
            // NotImplementedException.
            if (aCommand is WorkflowControllerCommandType)
            {
                WorkflowControllerCommandType cWfsCommand = (WorkflowControllerCommandType)aCommand;

                switch (cWfsCommand)
                {
                    case WorkflowControllerCommandType._commFindSQL:
                    case WorkflowControllerCommandType._commSQLRewrite:
                    case WorkflowControllerCommandType._commExampleSQL:

                        // Usage statistics are recorded before the command is forwarded, so the
                        // recording happens even if forwarding fails.
                        ProcessUsageStatisticsCollection(cWfsCommand, aMessage);

                        // The community-facing find, rewrite and example commands are all
                        // delivered directly to the create-what-if-index controller.
                        ExecuteInControllerImmediately(TMessageLocation._createWhatIfIndex, cWfsCommand, aMessage);

                        break;

                    case WorkflowControllerCommandType._scannerFindSQL:
                    case WorkflowControllerCommandType._scannerSQLRewrite:
                    case WorkflowControllerCommandType._scannerImport:
                    case WorkflowControllerCommandType._scannerExport:
                    case WorkflowControllerCommandType._scannerOpenInSqlTuning:
                    case WorkflowControllerCommandType._scannerOpenInCreateIndexes:
                    case WorkflowControllerCommandType._scannerExampleSQL:
                    case WorkflowControllerCommandType._scannerQuickRewrite:
                    case WorkflowControllerCommandType._GenericCmdEnableScanner:
                    case WorkflowControllerCommandType._GenericCmdEnableSQLTuning:
                    case WorkflowControllerCommandType._GenericCmdEnableCreateIndexes:
                        ProcessUsageStatisticsCollection(cWfsCommand, aMessage);

                        // All scanner actions, and the three generic enable commands, are
                        // delivered to the scanner controller, even those whose names refer to SQL
                        // tuning or index creation.
                        ExecuteInControllerImmediately(TMessageLocation._scanner, cWfsCommand, aMessage);

                        break;

                    case WorkflowControllerCommandType._GenericCmdBroadcastClearResource:
                        // The clear-resource command is broadcast to all controllers without a
                        // statistics call.
                        ExecuteInBroadcastImmediately(cWfsCommand, aMessage);

                        break;

                    // Any other workflow command is rejected with NotImplementedException.
                    default: throw new NotImplementedException();
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            return ReturnValue;
        }
        #endregion

        #region Private
        /***************************************************************************************
         * Uesage Statistics Collection for Workflow                                                  *
        ***************************************************************************************/
        public override void ProcessUsageStatisticsCollection(object aCommand, Object aMessage)
        {
            // The cast throws InvalidCastException for anything that is not a
            // WorkflowControllerCommandType.
            WorkflowControllerCommandType cWfsCommand = (WorkflowControllerCommandType)aCommand;

            // Only four commands map to a statistics method; every other command, including the
            // _comm commands sent from ExecuteQAIT, falls to the default and records nothing.
            switch (cWfsCommand)
            {
                case WorkflowControllerCommandType._scannerSQLRewrite:
                    UsageStatistics_Workflow_FindSQL_To_SQLRewrite();
                    break;

                case WorkflowControllerCommandType._scannerOpenInCreateIndexes:
                    UsageStatistics_Workflow_FindSQL_To_PlanControl();
                    break;
 
                case WorkflowControllerCommandType._GenericCmdEnableScanner:
                    UsageStatistics_Workflow_ManagePlanGuide_To_PlanControl();
                    break;

                case WorkflowControllerCommandType._GenericCmdEnableSQLTuning:
                    UsageStatistics_Workflow_ManagePlanGuide_To_SQLRewrite();
                    break;

                default: break;
            }
        }
        private void UsageStatistics_Workflow_ManagePlanGuide_To_SQLRewrite()
        {
        }

        private void UsageStatistics_Workflow_ManagePlanGuide_To_PlanControl()
        {
        }

        private void UsageStatistics_Workflow_FindSQL_To_PlanControl()
        {
        }

        private void UsageStatistics_Workflow_FindSQL_To_SQLRewrite()
        {
        }

        /***************************************************************************************
         * USED to ShowTabByOrder in the closing message.                                  *
        ***************************************************************************************/
        private TMessageLocation ShowTabByOrder(TMessageLocation aCTab, TMessageLocation aNTab)
        {
           // Keeps whichever of the current and new tab has the higher priority. _useIndex
           // outranks all the others, _sqlTuning outranks _scanner and _createWhatIfIndex, and
           // _createWhatIfIndex outranks _scanner. A lower-priority new tab leaves aCTab as it
           // was.
           switch (aCTab)
            {
                // With no tab chosen yet, any new tab is accepted.
                case TMessageLocation._undefined:
                    {
                        aCTab = aNTab;
                        break;
                    }
                // Once _sqlTuning is chosen, only _useIndex replaces it.
                case TMessageLocation._sqlTuning:
                    {
                        if (aNTab == TMessageLocation._useIndex)
                        {
                            aCTab = aNTab;
                        }
                        break;
                    }
                case TMessageLocation._scanner:
                    {
                        // _scanner has the lowest rank, so any of the three other known tabs
                        // replaces it.
                        if (aNTab == TMessageLocation._createWhatIfIndex || aNTab == TMessageLocation._sqlTuning || aNTab == TMessageLocation._useIndex)
                        {
                            aCTab = aNTab;
                        }
                        break;
                    }
                case TMessageLocation._createWhatIfIndex:
                    {
                        // _createWhatIfIndex gives way only to _sqlTuning or _useIndex.
                        if (aNTab == TMessageLocation._sqlTuning || aNTab == TMessageLocation._useIndex)
                        {
                            aCTab = aNTab;
                        }
                        break;
                    }
                default:
                    {
                        // The current value must be _undefined, _sqlTuning, _scanner or
                        // _createWhatIfIndex; any other current tab throws, even if the new tab
                        // would be accepted.
                        throw new System.Exception("Error at TSQLSvr_MainController.ShowTabByOrder function. Has a unhandle TMessageLocation enum item -> " + aCTab.ToString());                        
                    }            
            }

           return aCTab;
        }

        /***************************************************************************************
         * Convert Message Location to ProductModule. USED for converting ShowTabByOrder value to message.   *
        ***************************************************************************************/
        private static TBaseCommon.ProductModule MessageLocationToProductModule(TMessageLocation aMessageLocation)
        {
            // Starts at _undefined, but every path that reaches the return has assigned one of the
            // three mapped modules.
            TBaseCommon.ProductModule convValue = TBaseCommon.ProductModule._undefined;

            switch (aMessageLocation)
            {
                case TMessageLocation._sqlTuning:
                    {
                        convValue = TBaseCommon.ProductModule._sqlTuning;
                        break;
                    }
                case TMessageLocation._scanner:
                    {
                        convValue = TBaseCommon.ProductModule._scanner;
                        break;
                    }
                case TMessageLocation._createWhatIfIndex:
                    {
                        // The create-what-if-index location is shown to the user as the use-index
                        // product module.
                        convValue = TBaseCommon.ProductModule._useIndex;
                        break;
                    }
                default:
                    {
                        // Any location other than the three mapped ones throws. This includes
                        // _useIndex and _undefined.
                        throw new System.Exception("Error at TSQLSvr_MainController.MessageLocationToProductModule function. Has a unhandle TMessageLocation enum item -> " + aMessageLocation.ToString());
                    }            
            }

            return convValue;
        }
        #endregion        
    }
}
