// Stand-in for the Win Application Framework (WAF), which no package registry here serves:
// only the members that this program uses.
namespace System.Waf.Applications
{
    /// <summary>
    /// Base class of the module's controllers.
    /// </summary>
    public abstract class Controller
    {
    }
}
