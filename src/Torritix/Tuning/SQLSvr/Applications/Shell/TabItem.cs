using System;
using System.Windows.Forms;

using Torritix.Tuning.Common.Applications.Tab;

namespace Torritix.Tuning.SQLSvr.Applications.Shell
{
    /// <summary>
    /// A tab of the shell window with the callbacks of the module that it shows.
    /// </summary>
    class TabItem : ITabItem
    {
        #region Constructors
        public TabItem(TabPage aPage, Action<bool, object> aShow, Action aUnSelected, int aOrder, object aTag, bool aVisible)
        {
            Page = aPage;
            Show = aShow;
            UnSelected = aUnSelected;
            Order = aOrder;
            Tag = aTag;
            Visible = aVisible;
            aPage.Tag = this;
        }
        #endregion

        #region Properties
        public object Tag { get; private set; }
        public bool Visible { get; set; }
        public TabPage Page { get; private set; }
        public Action<bool, object> Show { get; private set; }
        public Action UnSelected { get; private set; }
        public int Order { get; private set; }

        /// <summary>
        /// True once the tab's module has been shown.
        /// </summary>
        public bool Shown { get; set; }
        #endregion
    }
}
