namespace Torritix.Tuning.Common.Business.StatusBar
{
    /// <summary>
    /// Gives a module the main window's status bar.
    /// </summary>
    public interface IStatusBarProvider
    {
    }
}
