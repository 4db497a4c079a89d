// Stand-in for the Win Application Framework (WAF), which no package registry here serves:
// only the members that this program uses.
namespace System.Waf.Applications
{
    /// <summary>
    /// A view that a <see cref="ViewModel{TView}"/> is built on.
    /// </summary>
    public interface IView
    {
    }
}
