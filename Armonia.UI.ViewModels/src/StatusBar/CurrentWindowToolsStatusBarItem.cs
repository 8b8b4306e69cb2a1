/*
 * Status bar item holding any object as the current window's tools view model, raising
 * PropertyChanged only when a different reference is assigned.
 */
using System;
using DalroVio.MVVM.Windows;

namespace Armonia.UI.ViewModels.StatusBar
{
    public class CurrentWindowToolsStatusBarItem : StatusBarItem
    {
        private object m_currentWindowToolsViewModel;

        public object CurrentWindowToolsViewModel
        {
            get { return m_currentWindowToolsViewModel; }
            set
            {
                // On object, == compares references, so a distinct but equal instance still counts
                // as a change.
                if (m_currentWindowToolsViewModel == value)
                    return;

                m_currentWindowToolsViewModel = value;
                NotifyOfPropertyChange(() => CurrentWindowToolsViewModel);
            }
        }

        public CurrentWindowToolsStatusBarItem(Guid? guid) : base(guid) { }
    }
}
