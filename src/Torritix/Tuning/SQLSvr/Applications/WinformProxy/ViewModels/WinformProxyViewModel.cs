/*
 * View model created anew for each import. It takes the proxy main view through its constructor,
 * passes it to the WAF ViewModel base and keeps a typed reference exposed as WinProxyView, which
 * WinProxyMainController uses for all its tab and window calls.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;
using Torritix.Tuning.SQLSvr.Applications.WinformProxy.Views;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class WinformProxyViewModel : ViewModel<IWinformProxyMainView>
    {
        private readonly IWinformProxyMainView FWinProxyView;

        public IWinformProxyMainView WinProxyView
        {
            get { return FWinProxyView; }
        }
        [ImportingConstructor]
        public WinformProxyViewModel(IWinformProxyMainView aWinProxyView): base(aWinProxyView)
        {
            FWinProxyView = aWinProxyView;
        }
    }
}
