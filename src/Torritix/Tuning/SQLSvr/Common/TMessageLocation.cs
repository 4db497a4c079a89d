namespace Torritix.Tuning.SQLSvr.Common
{
    /// <summary>
    /// Where a module controller is registered and where its messages come from.
    /// </summary>
    public enum TMessageLocation
    {
        _undefined,
        _winformProxy,
        _sqlTuning,
        _scanner,
        _createWhatIfIndex,
        _useIndex
    }
}
