/*
 * Stands in for another module as a TWinBaseController under the location it is given. Controller
 * and broadcast requests are logged in Received. Two broadcast commands from the closing rounds
 * are answered from AllowedToTerminate and KeepOpen. Every other override returns null, an empty
 * string or zero, or does nothing, so the class is concrete without other behavior.
 */
using System.Collections.Generic;
using Torritix.Tuning.Common;
using Torritix.Tuning.Common.Foundation;
using Torritix.Tuning.SQLSvr.Business.Common;
using Torritix.Tuning.SQLSvr.Common;

namespace WinformProxy.Tests
{
    /// <summary>
    /// Another module, registered at its location while the test uses it. It records what reaches
    /// it and answers the closing rounds as set.
    /// </summary>
    class TestModule : TWinBaseController
    {
        /// <summary>
        /// Commands are kept in the order they arrive, and their messages are dropped.
        /// </summary>
        public readonly List<object> Received = new List<object>();
        /// <summary>
        /// This defaults to true, so simply creating a module does not block closing.
        /// </summary>
        public bool AllowedToTerminate = true;
        /// <summary>
        /// Returned as the answer to the usage-statistics closing round. It defaults to false.
        /// </summary>
        public bool KeepOpen;
        /// <summary>
        /// Kept so the terminate answer can carry MessageFrom, which lets the refusing module be
        /// identified.
        /// </summary>
        private readonly TMessageLocation FLocation;

        public TestModule(TMessageLocation aLocation) : base(aLocation, null, 1)
        {
            FLocation = aLocation;
        }

        public override object ProcessControllerRequest(object aCommand, object aMessage)
        {
            Received.Add(aCommand);
            return null;
        }

        public override object ProcessBroadcastRequest(object aCommand, object aMessage)
        {
            Received.Add(aCommand);
            // The command is expected to be a WorkflowControllerCommandType.
            switch ((WorkflowControllerCommandType)aCommand)
            {
                case WorkflowControllerCommandType._agAllowToTerminate:
                    // The answer carries both the refusal flag and this module's own location.
                    return new WFSProgramTerminate { AllowedToTerminate = AllowedToTerminate, MessageFrom = FLocation };
                case WorkflowControllerCommandType._agAllowToTerminateUsageStatistics:
                    return KeepOpen;
                default:
                    // Any other broadcast gets no answer.
                    return null;
            }
        }

        /// <summary>
        /// The remaining overrides are stubs with fixed results.
        /// </summary>
        public override TSQLTuningBaseCOMWrapper[] ProcessCreateActualCOM() => null;
        public override void ProcessUpdateActiveTab(string aXML) { }
        public override object ProcessUIRequest_DispatcherLinkup(object aCommand, object aMessage) => null;
        public override object ProcessUIRequest(object aCommand, object aMessage) => null;
        public override object ProcessUIRequest_Dispatcher(object aCommand, object aMessage) => null;
        public override string ProcessGetXML(object aCommand, object aMessage, TGetXMLType aGetXMLType) => "";
        public override void ProcessOnCompleteHandle(ref object aCommand, ref object aMessage, string aXMLReturn, TActionInDispatcher DispatcherAction) { }
        public override void ProcessOnProgressHandle(object aCommand, object aMessage, string aXMLReturn, TActionInDispatcher DispatcherAction) { }
        public override string ProcessEngineRequest(object aCommand, object aMessageSend, string aMessageReturn) => "";
        public override void ProcessGetPreProcInfo(object aCommand, object aMessage, out object aPreCommand, out object aPreMessage) { aPreCommand = aPreMessage = null; }
        public override void ProcessHandlePrePrcess(object aCommand, object aMessage, object aMsgRtn) { }
        public override void ProcessPauseRequest(object aCommand, object aMessage, object aDispatcherList) { }
        public override void ProcessAbortHandle(object aDispatcherList) { }
        public override void ProcessAbortRequest(object aCommand, object aMessage, object aDispatcherList) { }
        public override int ProcessGetDispatcherQueue(object aCommand, object aContext) => 0;
        public override int ProcessGetEngineQueue(object aCommand, TSQLTuningBaseCOMWrapper[] aEngineList) => 0;
        public override void ProcessUsageStatisticsCollection(object aCommand, object aMessage) { }
    }
}
