/*
 * Base class of the module controllers. Each controller puts itself into a static registry keyed
 * by its TMessageLocation when it is constructed, and Dispose takes it out again. Through this
 * registry any controller can send a request to the controller at another location or broadcast it
 * to all of them, and those calls land in the abstract Process handlers of the target. Calls back
 * into the UI go through the TExecuteInUI delegate passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torritix.Tuning.Common.Foundation;
using Torritix.Tuning.SQLSvr.Applications.Common.Business;
using Torritix.Tuning.SQLSvr.Common;

namespace Torritix.Tuning.Common
{
    /// <summary>
    /// Base of the module controllers. Each registers under its location, through which the
    /// others reach it, and calls back into the UI through the delegate it is given.
    /// </summary>
    public abstract class TWinBaseController : IDisposable
    {
        #region Fields
        /// <summary>
        /// The registered controllers, in the order of their locations.
        /// </summary>
        private static readonly SortedDictionary<TMessageLocation, TWinBaseController> FControllers = new SortedDictionary<TMessageLocation, TWinBaseController>();

        /// <summary>
        /// Key of this controller in FControllers; Dispose removes the entry under it.
        /// </summary>
        private readonly TMessageLocation FLocation;
        /// <summary>
        /// ExecuteInUI passes its arguments to this delegate and returns whatever the delegate
        /// returns.
        /// </summary>
        private readonly TExecuteInUI FExecuteInUI;
        private Func<string, bool> FProfileCheck;
        #endregion

        #region Construction
        protected TWinBaseController(TMessageLocation aLocation, TExecuteInUI aExecuteInUI, int aUnused)
        {
            FLocation = aLocation;
            FExecuteInUI = aExecuteInUI;
            // The last step of construction. The indexer replaces a controller already registered
            // at this location instead of throwing as Add would, so the latest controller wins.
            FControllers[aLocation] = this;
        }

        /// <summary>
        /// Removes the controller from the registry.
        /// </summary>
        public void Dispose()
        {
            // Remove returns false when the key is absent, so calling Dispose a second time does
            // nothing.
            FControllers.Remove(FLocation);
        }
        #endregion

        #region Methods
        protected void SetDispatcherProfileCheckDelegate(Func<string, bool> aProfileCheck)
        {
            FProfileCheck = aProfileCheck;
        }

        public object ExecuteInUI(object aAction, object aObject)
        {
            return FExecuteInUI(aAction, aObject);
        }

        /// <summary>
        /// Hands the request to the controller at aLocation; with none there, the failed module
        /// activation goes to ProcessEngineRequest.
        /// </summary>
        public object ExecuteInControllerImmediately(TMessageLocation aLocation, object aCommand, object aMessage)
        {
            TWinBaseController controller;
            if (FControllers.TryGetValue(aLocation, out controller))
            {
                // The target's ProcessControllerRequest produces the reply; this controller only
                // looks it up and forwards the request.
                return controller.ProcessControllerRequest(aCommand, aMessage);
            }
            // This controller's own ProcessEngineRequest receives null for the command and the
            // message, and the location's member name as the text, e.g. "_scanner". The caller
            // gets null.
            ProcessEngineRequest(null, null, aLocation.ToString());
            return null;
        }

        /// <summary>
        /// The replies of every registered controller to the broadcast.
        /// </summary>
        public object[] ExecuteInBroadcastImmediately(object aCommand, object aMessage)
        {
            // Values is copied first so a handler can create or dispose controllers without
            // breaking the enumeration. This controller also receives the broadcast, and replies
            // come in location order: _undefined, _winformProxy, _sqlTuning, _scanner,
            // _createWhatIfIndex, _useIndex.
            return FControllers.Values.ToArray().Select(c => c.ProcessBroadcastRequest(aCommand, aMessage)).ToArray();
        }
        #endregion

        #region Abstract
        /// <summary>
        /// Handlers that subclasses supply. This class itself calls only ProcessControllerRequest,
        /// ProcessBroadcastRequest and ProcessEngineRequest.
        /// </summary>
        public abstract TSQLTuningBaseCOMWrapper[] ProcessCreateActualCOM();
        public abstract void ProcessUpdateActiveTab(string aXML);
        public abstract object ProcessUIRequest_DispatcherLinkup(object aCommand, object aMessage);
        public abstract object ProcessUIRequest(object aCommand, object aMessage);
        public abstract object ProcessUIRequest_Dispatcher(object aCommand, object aMessage);
        public abstract object ProcessControllerRequest(object aCommand, object aMessage);
        public abstract object ProcessBroadcastRequest(object aCommand, object aMessage);
        public abstract string ProcessGetXML(object aCommand, object aMessage, TGetXMLType aGetXMLType);
        /// <summary>
        /// Through the ref parameters a handler can replace the command and message that the caller
        /// sees afterwards.
        /// </summary>
        public abstract void ProcessOnCompleteHandle(ref object aCommand, ref object aMessage, string aXMLReturn, TActionInDispatcher DispatcherAction);
        public abstract void ProcessOnProgressHandle(object aCommand, object aMessage, string aXMLReturn, TActionInDispatcher DispatcherAction);
        public abstract string ProcessEngineRequest(object aCommand, object aMessageSend, string aMessageReturn);
        /// <summary>
        /// Every implementation must assign both out values, even when there is no pre-processing
        /// step.
        /// </summary>
        public abstract void ProcessGetPreProcInfo(object aCommand, object aMessage, out object aPreCommand, out object aPreMessage);
        public abstract void ProcessHandlePrePrcess(object aCommand, object aMessage, object aMsgRtn);
        public abstract void ProcessPauseRequest(object aCommand, object aMessage, object aDispatcherList);
        public abstract void ProcessAbortHandle(object aDispatcherList);
        public abstract void ProcessAbortRequest(object aCommand, object aMessage, object aDispatcherList);
        public abstract int ProcessGetDispatcherQueue(object aCommand, object aContext);
        public abstract int ProcessGetEngineQueue(object aCommand, TSQLTuningBaseCOMWrapper[] aEngineList);
        public abstract void ProcessUsageStatisticsCollection(object aCommand, object aMessage);
        #endregion
    }
}
