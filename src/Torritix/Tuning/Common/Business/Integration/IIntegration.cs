namespace Torritix.Tuning.Common.Business.Integration
{
    /// <summary>
    /// A part that takes integration commands from other parts.
    /// </summary>
    public interface IIntegration
    {
        bool IsSupportedCommand(object aCommand);
        object IntegrateProcess(object aCommand, object aMessage);
    }
}
