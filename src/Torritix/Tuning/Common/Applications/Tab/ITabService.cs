using System;
using System.ComponentModel;

namespace Torritix.Tuning.Common.Applications.Tab
{
    /// <summary>
    /// The shell's tabs. Tabs are found by their tag; a change of selection raises PropertyChanged
    /// for PrevTabItem and SelectedTabItem.
    /// </summary>
    public interface ITabService : INotifyPropertyChanged
    {
        ITabItem SelectedTabItem { get; }
        ITabItem PrevTabItem { get; }

        /// <summary>
        /// Adds a tab, placed by aOrder. aShow runs when the tab is selected (true the first
        /// time, with the tag), aUnSelected when another tab is selected after it.
        /// </summary>
        void AddTabItem(string aText, Action<bool, object> aShow, Action aUnSelected, int aOrder, object aTag, bool aVisible, string aHint);
        void PerformSelectTabModule(object aTag);
        ITabItem FindTabItem(object aTag);
        void SetTabVisibility(object aTag, bool aVisible);
    }
}
