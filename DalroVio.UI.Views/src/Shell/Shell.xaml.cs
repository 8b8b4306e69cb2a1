using DalroVio.Controls;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace DalroVio.UI.Views.Shell
{
    /// <summary>
    /// Logica di interazione per Shell.xaml
    /// </summary>
    public partial class Shell : CustomWindow
    {
        public Shell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when XAML loading finishes, so MenuBtn and its ContextMenu already exist here.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Anchoring the menu to the button with Bottom placement opens it just below the
            // button instead of at the mouse pointer; zero horizontal offset keeps their left
            // edges aligned.
            MenuBtn.ContextMenu.PlacementTarget = MenuBtn;
            MenuBtn.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            MenuBtn.ContextMenu.HorizontalOffset = 0;
        }

        /// <summary>
        /// Event raised when a close button gets clicked
        /// </summary>
        /// <param name="sender">the window that the event refers to</param>
        /// <param name="routedEventArgs">event information for a routed events</param>
        public void WindowClose(object sender, RoutedEventArgs routedEventArgs)
        {
            // Close raises Closing first, where handlers may cancel it.
            Close();
        }

        /// <summary>
        /// Event raised when a restore button gets clicked
        /// </summary>
        /// <param name="sender">the window that the event refers to</param>
        /// <param name="routedEventArgs">event information for a routed events</param>
        public void WindowRestore(object sender, RoutedEventArgs routedEventArgs)
        {
            // Toggles: from Maximized it returns to Normal; from any other state, including
            // Minimized, it maximizes.
            WindowState = WindowState == System.Windows.WindowState.Maximized ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
        }

        /// <summary>
        /// Event raised when a maximize button gets clicked
        /// </summary>
        /// <param name="sender">the window that the event refers to</param>
        /// <param name="routedEventArgs">event information for a routed events</param>
        public void WindowMaximize(object sender, RoutedEventArgs routedEventArgs)
        {
            WindowState = System.Windows.WindowState.Maximized;
        }

        /// <summary>
        /// Event raised when a minimize button gets clicked
        /// </summary>
        /// <param name="sender">the window that the event refers to</param>
        /// <param name="routedEventArgs">event information for a routed events</param>
        public void WindowMinimize(object sender, RoutedEventArgs routedEventArgs)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }


    }
}
