// Stand-in for Divelements.SandDock.DockSite: the area of a window that hosts the dockable windows; it knows its
// windows and which one was active last.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Divelements.SandDock
{
    public class DockSite : ContentControl
    {
        private readonly List<DockableWindow> m_Windows = new List<DockableWindow>();
        private DockableWindow m_LastActiveWindow;

        public event EventHandler LastActiveWindowChanged;

        public DockableWindow LastActiveWindow
        {
            get { return m_LastActiveWindow; }
        }

        public DockableWindow FindWindow(Guid guid)
        {
            return m_Windows.FirstOrDefault(window => window.Guid == guid);
        }

        internal void Add(DockableWindow window)
        {
            if (!m_Windows.Contains(window))
                m_Windows.Add(window);
        }

        internal void Remove(DockableWindow window)
        {
            m_Windows.Remove(window);
        }

        internal void SetLastActiveWindow(DockableWindow window)
        {
            if (m_LastActiveWindow == window)
                return;

            m_LastActiveWindow = window;
            LastActiveWindowChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
