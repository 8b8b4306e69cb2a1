// Stand-in for Divelements.SandDock.DockableWindow: a window of a dock site, shown docked, as a document or floating,
// and closed (or only hidden) again.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Divelements.SandDock
{
    public class DockableWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(DockableWindow), new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty FloatingSizeProperty =
            DependencyProperty.Register(nameof(FloatingSize), typeof(Size), typeof(DockableWindow), new FrameworkPropertyMetadata(Size.Empty));

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(nameof(Image), typeof(ImageSource), typeof(DockableWindow));

        private DockSituation m_DockSituation = DockSituation.None;
        private DockSituation m_LastSituation = DockSituation.Docked;

        public DockableWindow(DockSite dockSite, string title)
        {
            DockSite = dockSite;
            Title = title;
        }

        public event CancelEventHandler Closing;

        public event EventHandler Closed;

        public event EventHandler DockSituationChanged;

        public DockSite DockSite { get; private set; }

        public Guid Guid { get; set; } = Guid.NewGuid();

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Size FloatingSize
        {
            get { return (Size)GetValue(FloatingSizeProperty); }
            set { SetValue(FloatingSizeProperty, value); }
        }

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Where the window floats (null until it floated once).
        /// </summary>
        public Point? FloatingLocation { get; set; }

        public UIElement Child
        {
            get { return Content as UIElement; }
            set { Content = value; }
        }

        public bool ShowOptionsButton { get; set; }

        /// <summary>
        /// Whether the window may be closed; a close is refused while false.
        /// </summary>
        public bool AllowClose { get; set; } = true;

        /// <summary>
        /// The edge the window docks at.
        /// </summary>
        public ContainerDockLocation DockLocation { get; private set; }

        public bool Pinned { get; set; } = true;

        public DockingRules DockingRules { get; set; } = new DockingRules(true, true, true);

        public WindowCloseMethod CloseMethod { get; set; }

        public DockSituation DockSituation
        {
            get { return m_DockSituation; }
        }

        public void Open(WindowOpenMethod method)
        {
            Show(m_LastSituation, method);
        }

        public void Dock(WindowOpenMethod method)
        {
            Show(DockSituation.Docked, method);
        }

        public void Dock(WindowOpenMethod method, ContainerDockLocation location)
        {
            DockLocation = location;
            Show(DockSituation.Docked, method);
        }

        public void Float(WindowOpenMethod method)
        {
            Show(DockSituation.Floating, method);
        }

        public void Document(WindowOpenMethod method)
        {
            Show(DockSituation.Document, method);
        }

        public bool Close()
        {
            if (!AllowClose)
                return false;

            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel)
                return false;

            SetSituation(DockSituation.None);
            if (CloseMethod == WindowCloseMethod.Close && DockSite != null)
            {
                DockSite.Remove(this);
            }

            Closed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private void Show(DockSituation situation, WindowOpenMethod method)
        {
            DockSite?.Add(this);
            m_LastSituation = situation;
            SetSituation(situation);

            if (method == WindowOpenMethod.OnScreenActivate)
                DockSite?.SetLastActiveWindow(this);
        }

        private void SetSituation(DockSituation situation)
        {
            if (m_DockSituation == situation)
                return;

            m_DockSituation = situation;
            DockSituationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
