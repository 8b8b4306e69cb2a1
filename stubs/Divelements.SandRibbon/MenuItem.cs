// Stand-in for Divelements.SandRibbon.MenuItem: an entry of a ribbon menu with a caption (Text), an optional
// check mark and a command. A click activates it; activating runs its command on its command target.
using System.Windows;

namespace Divelements.SandRibbon
{
    public class MenuItem : System.Windows.Controls.MenuItem
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(MenuItem), new FrameworkPropertyMetadata(null, OnTextChanged));

        /// <summary>
        /// The caption; it is shown as the entry's header.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected override void OnClick()
        {
            OnActivate(new ActivateEventArgs());
        }

        /// <summary>
        /// Raises Click and runs the command.
        /// </summary>
        protected virtual void OnActivate(ActivateEventArgs e)
        {
            base.OnClick();
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MenuItem)d).Header = e.NewValue;
        }
    }
}
