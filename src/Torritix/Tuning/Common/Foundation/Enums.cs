namespace Torritix.Tuning.Common.Foundation
{
    /// <summary>
    /// What a controller is asked for XML about.
    /// </summary>
    public enum TGetXMLType
    {
    }

    /// <summary>
    /// What a dispatcher did when it reports progress or completion.
    /// </summary>
    public enum TActionInDispatcher
    {
    }
}
