/*
 * Workflows the controller can start; its Rewrite method uses Rewrite.
 */
namespace Quest.Tuning.SQLSvr.Applications.WinformProxy
{
  public enum Workflow
  {
    Rewrite
  }
}
