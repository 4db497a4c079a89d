namespace Torritix.Tuning.Common.Foundation
{
    /// <summary>
    /// An engine that a controller creates and queues work on.
    /// </summary>
    public class TSQLTuningBaseCOMWrapper
    {
    }
}
