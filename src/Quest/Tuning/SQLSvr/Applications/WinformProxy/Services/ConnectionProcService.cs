/*
 * Shared MEF service whose ReverseConnectionString passes a profile to
 * TConnectionManager.ReverseConnectionString and returns the result unchanged; its importing
 * constructor needs no imports.
 */
using System.ComponentModel.Composition;
using System.Data.SqlClient;

using Quest.Tuning.SQLSvr.Applications.Common.Interfaces;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;

namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.Services
{
  [PartCreationPolicy(CreationPolicy.Shared)]
  [Export(typeof(IConnectionProcService))]
  class ConnectionProcService : IConnectionProcService
  {
    [ImportingConstructor]
    public ConnectionProcService()
    {
    }

    public string ReverseConnectionString(string aProfile)
    {
      return TConnectionManager.ReverseConnectionString(aProfile);
    }

  }
}
