using Torritix.Tuning.SQLSvr.Common;

namespace Torritix.Tuning.SQLSvr.Business.Common
{
    /// <summary>
    /// A module's answer when asked whether the program may terminate.
    /// </summary>
    public class WFSProgramTerminate
    {
        public bool AllowedToTerminate { get; set; }
        public TMessageLocation MessageFrom { get; set; }
    }
}
