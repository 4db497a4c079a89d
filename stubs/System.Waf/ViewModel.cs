// Stand-in for the Win Application Framework (WAF), which no package registry here serves:
// only the members that this program uses.
namespace System.Waf.Applications
{
    /// <summary>
    /// A view model that keeps the view it is built on.
    /// </summary>
    public abstract class ViewModel<TView> where TView : IView
    {
        private readonly TView FView;

        protected ViewModel(TView aView)
        {
            FView = aView;
        }

        /// <summary>
        /// The view of this view model.
        /// </summary>
        public object View
        {
            get { return FView; }
        }
    }
}
