namespace Torritix.Tuning.Common.Applications.Tab
{
    /// <summary>
    /// A module that the shell composes and drives through its life.
    /// </summary>
    public interface IModuleController
    {
        void Initialize();
        void Run();
        void Shutdown();
        void Closing();
        bool CanClosing();
    }
}
