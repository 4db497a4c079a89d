/*
 * Small enums used as action codes between the engine and the UI, such as closing all tabs.
 */
namespace Torritix.Tuning.SQLSvr.Applications.WinformProxy
{
    public enum Workflow
    {
        Rewrite
    }
    public enum TMainControllerActions : int
    {
        Main_ShowMessage = 0,
    }
    public enum TMainUIActions : int
    {
        Main_CloseAllTab = 0,
    }
    
    
}
