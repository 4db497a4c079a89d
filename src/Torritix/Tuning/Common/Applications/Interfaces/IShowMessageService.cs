namespace Torritix.Tuning.Common.Applications.Interfaces
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IShowMessageService
    {
        void ShowError(object aOwner, string aMessage);
    }
}
