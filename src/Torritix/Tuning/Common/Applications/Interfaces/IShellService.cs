using Torritix.Tuning.Common.Business.StatusBar;

namespace Torritix.Tuning.Common.Applications.Interfaces
{
    /// <summary>
    /// The shell window and the module view that it shows.
    /// </summary>
    public interface IShellService : IStatusBarProvider
    {
        object ShellView { get; }
        object ContentView { get; set; }
    }
}
