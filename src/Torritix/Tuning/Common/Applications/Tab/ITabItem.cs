namespace Torritix.Tuning.Common.Applications.Tab
{
    /// <summary>
    /// A tab of the shell; the tag names the module that it shows.
    /// </summary>
    public interface ITabItem
    {
        object Tag { get; }
        bool Visible { get; }
    }
}
