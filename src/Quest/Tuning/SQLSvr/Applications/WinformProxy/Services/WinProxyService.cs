/*
 * Holds the two callbacks through which other parts reach the main controller's tab action and
 * search handling. It is one shared instance, exported both as IWinProxyService and as its own
 * type, so the controller can fetch the concrete type and use the internal setters.
 */
using System;
using System.ComponentModel.Composition;
using System.Waf.Applications;
using System.Windows;
using Quest.Tuning.Common.Applications.Interfaces;
using Quest.Tuning.Common.Applications.Tab;
using Quest.Tuning.SQLSvr.Applications.Common.Interfaces;
using Quest.Tuning.SQLSvr.Business.Common.TParaComm;
using Quest.Tuning.SQLSvr.Applications.Common.Services;
using Quest.Tuning.SQLSvr.Business.Common.Runtime;
using Quest.Tuning.SQLSvr.Business.Common;

namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.Services
{
  [Export(typeof(IWinProxyService))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  [Export]
  class WinProxyService : IWinProxyService
  {
    /// <summary>
    /// Null until the controller's Initialize assigns it.
    /// </summary>
    private Action<String, String, String> FMainTabSearch;

    public Action<String, String, String> MainTabSearch
    {
      get { return FMainTabSearch; }
      internal set { FMainTabSearch = value; }
    }

    private Action<MainTabActions> FMainTabAction;

    public Action<MainTabActions> MainTabAction
    {
      get { return FMainTabAction; }
      internal set { FMainTabAction = value; }
    }
  }
}
