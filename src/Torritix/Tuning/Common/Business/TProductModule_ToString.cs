namespace Torritix.Tuning.Common.Business
{
    /// <summary>
    /// The text that names a product module to the user: its tab's text.
    /// </summary>
    public static class TProductModule_ToString
    {
        public static string Text(TBaseCommon.ProductModule aModule)
        {
            switch (aModule)
            {
                case TBaseCommon.ProductModule._sqlTuning:
                    return "Optimize SQL";
                case TBaseCommon.ProductModule._scanner:
                    return "Scan SQL";
                case TBaseCommon.ProductModule._useIndex:
                    return "Optimize Indexes";
                default:
                    return string.Empty;
            }
        }
    }
}
