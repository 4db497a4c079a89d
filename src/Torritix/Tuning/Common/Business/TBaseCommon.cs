namespace Torritix.Tuning.Common.Business
{
    /// <summary>
    /// Types shared by the product's modules.
    /// </summary>
    public class TBaseCommon
    {
        public enum ProductModule
        {
            _undefined,
            _sqlTuning,
            _scanner,
            _useIndex
        }
    }
}
