/*
 * Enumerations shared by the controllers and views: LabModules names the tab modules,
 * MainTabActions the actions the view carries out on the main tab, and
 * WorkflowControllerCommandType the commands passed between controllers. The members are numbered
 * implicitly from zero in declaration order, so inserting a member shifts the numbers of every
 * member after it.
 */
namespace Torritix.Tuning.SQLSvr.Business.Common
{
    /// <summary>
    /// The modules that the shell's tabs show.
    /// </summary>
    public enum LabModules
    {
        /// <summary>
        /// ToString gives the member name as written, e.g. "_sqlTuning", and that is what the
        /// view's labels show.
        /// </summary>
        Top,
        _sqlTuning,
        _useIndex,
        _scanner,
        Cmd,
        QAIT,
        Repo,
        DataGov
    }

    /// <summary>
    /// Actions on the main tab that the view carries out.
    /// </summary>
    public enum MainTabActions
    {
        ConnectMainData,
        OpenKMQueryView,
        OpenKMPublish,
        OpenKMNews,
        OpenSMData,
        OpenCacheWatch
    }

    /// <summary>
    /// Commands passed between the module controllers.
    /// </summary>
    public enum WorkflowControllerCommandType
    {
        /// <summary>
        /// Zero, so it is the value of any command field that was never set.
        /// </summary>
        None,
        RewriteQuery,
        PublishCode,
        PublishQuery,
        SaveQuery,
        RunExplain,
        ViewCachePlan,
        OptimizeIndex,
        BatchOptimize,
        ViewHistory,
        AnalyzeStatements,
        ViewRepoDependency,
        ViewRepoDepTree,
        ViewRepoAlerts,
        TEAVisibility,
        OpenKMData,
        OpenKMPublish,
        OpenKMNews,
        OpenSMData,
        OpenCacheWatch,
        OpenWorkflow_ShowAlert,
        OpenWorkflow_Rewrite,
        OpenWorkflow_ShowCandidate,
        _agAllowToTerminate,
        _agAllowToTerminateUsageStatistics,
        _agClearSystem,
        _commFindSQL,
        _commSQLRewrite,
        _commExampleSQL,
        /// <summary>
        /// The tests show _scanner commands going to the controller at TMessageLocation._scanner,
        /// _comm commands to the one at _createWhatIfIndex, and _GenericCmdBroadcastClearResource
        /// to both.
        /// </summary>
        _scannerFindSQL,
        _scannerSQLRewrite,
        _scannerImport,
        _scannerExport,
        _scannerOpenInSqlTuning,
        _scannerOpenInCreateIndexes,
        _scannerExampleSQL,
        _scannerQuickRewrite,
        _GenericCmdEnableScanner,
        _GenericCmdEnableSQLTuning,
        _GenericCmdEnableCreateIndexes,
        _GenericCmdBroadcastClearResource
    }
}
