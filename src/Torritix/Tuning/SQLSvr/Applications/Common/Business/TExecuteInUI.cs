namespace Torritix.Tuning.SQLSvr.Applications.Common.Business
{
    /// <summary>
    /// Runs a controller's action in the UI.
    /// </summary>
    public delegate object TExecuteInUI(object aAction, object aObject);
}
