/*
 * Requests the UI sends to the engine through ProcessUIRequest.
 */
namespace Quest.Tuning.SQLSvr.Applications.WinformProxy
{
  public enum TMainUIActions
  {
    Main_CloseAllTab,
    Main_UpdateCSSetting
  }
}
