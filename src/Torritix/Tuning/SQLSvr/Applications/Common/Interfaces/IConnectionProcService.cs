namespace Torritix.Tuning.SQLSvr.Applications.Common.Interfaces
{
    /// <summary>
    /// Turns a connection profile back into its connection string.
    /// </summary>
    public interface IConnectionProcService
    {
        string ReverseConnectionString(string aProfile);
    }
}
