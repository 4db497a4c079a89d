/*
 * MEF part exported as one shared IConnectionProcService; its only method passes a profile string
 * to TConnectionManager.ReverseConnectionString and returns that result unchanged.
 */
using System.ComponentModel.Composition;
using Torritix.Tuning.SQLSvr.Applications.Common.Interfaces;
using Torritix.Tuning.SQLSvr.ConnectionPoolWrapper;


namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Services
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IConnectionProcService))]
    class ConnectionProcService: IConnectionProcService
    {

        [ImportingConstructor]
        public ConnectionProcService()
            : base()
        {
        }
        public string ReverseConnectionString(string aProfile) 
        {
            return TConnectionManager.ReverseConnectionString(aProfile);
        }
    }
}
