namespace Torritix.Tuning.SQLSvr.Business.Common.Integration
{
    /// <summary>
    /// Features that other parts ask for through integration.
    /// </summary>
    public enum QAITFeature
    {
        AlertDrillDown,
        PerformanceAdvisor,
        RewriteQueryList,
        Repository,
        TEA_DG,
        TEA_CMD
    }
}
