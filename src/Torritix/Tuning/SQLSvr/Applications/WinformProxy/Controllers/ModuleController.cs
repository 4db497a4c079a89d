using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;

using Torritix.Tuning.Common.Applications.Tab;
using Torritix.Tuning.SQLSvr.Business.Common;

namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy.Controllers
{
    /// <summary>
    /// The ModuleCotroller has the responsibility to manage the sub-modules. This means to load the sub-modules,
    /// initialize the sub-modules, and offer services that are shared between the modules and load at least one module into the shell.
    /// </summary>
    [Export(typeof(IModuleController)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class ModuleController : Controller, IModuleController
    {
        #region Fields -- Private
        /// <summary>
        /// These labels are the visible tab texts, and the hint strings below are their tooltips.
        /// </summary>
        private const string C_MODU_SQLTUNING = "Optimize SQL";
        private const string C_MODU_SCANNER = "Scan SQL";
        private const string C_MODU_UIA = "Optimize Indexes";
        private const string C_MODU_HOME = "Home";
        private const string C_MODU_COMMUNITY = "Community";
        private const string C_MODU_SUPPORT = "Support Bundle";

        private const string C_MODU_SQLTUNING_HINTS = "Optimize SQL and generate indexes";
        private const string C_MODU_SCANNER_HINTS = "Extract SQL from source code";
        private const string C_MODU_COMMUNITY_HINTS = "Explore SQL Optimizer community";
        private const string C_MODU_UIAHINTS = "Optimize Indexes";

        private readonly CompositionContainer FContainer;
        private readonly Lazy<ITabService> FTabService;
        private Lazy<WinProxyMainController> FWinProxyMainController;
        #endregion // Fields

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleController"/> class.
        /// </summary>
        /// <param name="aContainer">The MEF CompositionContainer. For better lazy loading, we dont use constructor injection here. Instead, we use the container to create the needed object.</param>
        /// <param name="aTabService">Tab Service for Tab Navigation System</param>
        [ImportingConstructor]
        public ModuleController(CompositionContainer aContainer, Lazy<ITabService> aTabService)
        {
            this.FContainer = aContainer;

            this.FTabService = aTabService;
            // The handler is removed in Shutdown, so the tab service does not keep this controller.
            this.FTabService.Value.PropertyChanged += TabService_PropertyChanged;

            // GetExport only hands back a Lazy. The main controller is built on the first .Value,
            // which comes in Initialize, not while the shell is being composed.
            FWinProxyMainController = this.FContainer.GetExport<WinProxyMainController>();
        }
        #endregion // Constructors

        #region Methods -- Public
        /// <summary>
        /// Initialize the module services and register all views and models that need the services in
        /// order to initialize the module.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"><see cref="Initialize"/> was already called before.</exception>
        public void Initialize()
        {
            //Initialize the TabView for modules
            FTabService.Value.AddTabItem(C_MODU_SQLTUNING, ShowModule, UnSeletedModule, 10, LabModules._sqlTuning, true, C_MODU_SQLTUNING_HINTS);
            // The number is the tab order: 10, 20, 30 put the optimize-SQL tab first and the scan
            // tab last. All three tabs share the same show and unselect callbacks.
            FTabService.Value.AddTabItem(C_MODU_UIA, ShowModule, UnSeletedModule, 20, LabModules._useIndex, true, C_MODU_UIAHINTS);
           
            FTabService.Value.AddTabItem(C_MODU_SCANNER, ShowModule, UnSeletedModule, 30, LabModules._scanner, true, C_MODU_SCANNER_HINTS);

            FWinProxyMainController.Value.Initialize();
        }

        /// <summary>
        /// Shows the shell view and additional resources for example the initial sub-module.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// <see cref="Initialize"/> was never called before.<br/>-or-<br/>
        /// <see cref="Run"/> was already called before.
        /// </exception>
        public void Run()
        {
            FWinProxyMainController.Value.Run();
        }

        /// <summary>
        /// Shutdown the controller and release all event handlers. The controller cannot be used any more and 
        /// the <see cref="Initialize"/> method must be called again. The controller can only itself or additional resources.
        /// </summary>
        public void Shutdown()
        {
            FWinProxyMainController.Value.Shutdown();
            FTabService.Value.PropertyChanged -= TabService_PropertyChanged;
            // The export is released before the field is nulled. After this, the tab callbacks
            // that Initialize added throw NullReferenceException.
            FContainer.ReleaseExport<WinProxyMainController>(FWinProxyMainController);
            FWinProxyMainController = null;
        }

        /// <summary>
        /// Used to show the module when showing the tab.
        /// </summary>
        private void ShowModule(bool aIsFirstTime, object atag)
        {
            FWinProxyMainController.Value.ShowModule();
        }

        /// <summary>
        /// Used to UnSelected the module when showing another module.
        /// </summary>
        private void UnSeletedModule()
        {
            FWinProxyMainController.Value.UnSeletedModule();
        }

        void TabService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The module is unselected only when a previous tab exists, so the first tab selection
            // does not unselect anything.
            if (e.PropertyName.Equals("PrevTabItem") && FTabService.Value.PrevTabItem != null)
            {
                FWinProxyMainController.Value.UnSeletedModule();
            }
        }
        #endregion // Methods

        #region Methods -- Private
        /// <summary>
        /// Used to ask the main controller is allowed to close
        /// </summary>
        public void Closing()
        {
            FWinProxyMainController.Value.Closing();
        }

        /// <summary>
        /// Used to ask the main controller is can allowed to close
        /// </summary>
        public bool CanClosing()
        {
            return FWinProxyMainController.Value.CanClosing();
        }
        #endregion
    }
}
