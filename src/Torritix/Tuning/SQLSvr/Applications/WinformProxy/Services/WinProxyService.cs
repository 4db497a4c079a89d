/*
 * Shared MEF part, exported both as IWinProxyService and as its own type, that holds the
 * MainTabAction delegate WinProxyMainController assigns in Initialize.
 */
using System;
using System.ComponentModel.Composition;
using Torritix.Tuning.SQLSvr.Applications.Common.Interfaces;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Services
{
    /// <summary>
    /// For shared object cross ctrl at win layer
    /// </summary>
    [Export(typeof(IWinProxyService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export()]
    class WinProxyService: IWinProxyService
    {
        #region Public Methods
        /// <summary>
        /// Null until a controller initializes, and the internal setter limits assignment to this
        /// assembly.
        /// </summary>
        public Action<MainTabActions> MainTabAction { get;   internal set; }
        #endregion
    }
}
