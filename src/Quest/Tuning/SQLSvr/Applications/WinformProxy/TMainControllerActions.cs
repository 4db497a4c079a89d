/*
 * Requests the engine makes through ExecuteInUI; only the tab, preference and message actions are
 * handled there.
 */
namespace Quest.Tuning.SQLSvr.Applications.WinformProxy
{
  public enum TMainControllerActions
  {
    Main_OpenTab,
    Main_ChangeTab,
    Main_SaveLayout,
    Main_ConnectionProfile,
    Main_ShowPreference,
    Main_ShowPreference_QueueExeCriteria,
    Main_ShowPreference_OptimizeOptimizeIL,
    Main_ShowPreference_OptimizeIndexIL,
    Main_ShowPreference_OptimizePlanControl,
    Main_ShowPreference_Parameterized,
    Main_ShowMessage
  }
}
