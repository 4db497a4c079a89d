using System;
using System.Linq.Expressions;

namespace Torritix.Tuning.Common.Foundation.Utils
{
    public static class CommonUtils
    {
        /// <summary>
        /// The name of the member that the expression reads, e.g. "SelectedTabItem" for
        /// () => aService.SelectedTabItem. The expression is not run.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> aExpression)
        {
            return ((MemberExpression)aExpression.Body).Member.Name;
        }
    }
}
