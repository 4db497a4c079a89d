using System;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Applications.Common.Interfaces
{
    /// <summary>
    /// Lets other parts drive the main tab.
    /// </summary>
    public interface IWinProxyService
    {
        Action<MainTabActions> MainTabAction { get; }
    }
}
