/*
 * View model wrapping the proxy view, created anew for each import. It exposes the view and a
 * settable command for hiding the support bundle.
 */
using System;
using System.ComponentModel.Composition;
using System.Waf.Applications;
using System.Windows.Input;

using Quest.Tuning.SQLSvr.Applications.WinformProxy.Views;
using Quest.Tuning.SQLSvr.Applications.WinformProxy.Controllers;

namespace Quest.Tuning.SQLSvr.Applications.WinformProxy.ViewModels
{
  [PartCreationPolicy(CreationPolicy.NonShared)]
  [Export]
  class WinformProxyViewModel : ViewModel<IWinformProxyMainView>
  {
    /// <summary>
    /// Must match the property name so that bindings refresh.
    /// </summary>
    private const String C_Prop_HideSupportBundleCmd = "HideSupportBundleCmd";

    private readonly IWinformProxyMainView FWinProxyView;
    private ICommand                       FHideSupportBundleCmd;

    public IWinformProxyMainView WinProxyView
    {
      get { return FWinProxyView; }
    }

    public ICommand HideSupportBundleCmd
    {
      get { return FHideSupportBundleCmd; }
      set
      {
        // Raises PropertyChanged only when a different command is assigned, so setting the same
        // one again notifies nothing.
        if (FHideSupportBundleCmd != value)
        {
          FHideSupportBundleCmd = value;
          RaisePropertyChanged(C_Prop_HideSupportBundleCmd);
        }
      }
    }

    [ImportingConstructor]
    public WinformProxyViewModel(IWinformProxyMainView aWinProxyView)
      : base(aWinProxyView)
    {
      FWinProxyView = aWinProxyView;
    }
  }
}
