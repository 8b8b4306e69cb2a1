/*
 * Tracks whether a left-button press is in progress over this control and exposes it as a
 * read-only dependency property that bindings and styles can observe. A press sets it through the
 * tunneling preview event, so it turns true before any child sees the click. Releasing the button
 * or moving the pointer out turns it false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace DalroVio.Controls.Designer
{
    public class SelectionManagerContainer : ContentControl
    {
        public bool IsSelecting
        {
            get { return (bool)GetValue(IsSelectingProperty); }
            protected set { SetValue(IsSelectingPropertyKey, value); }
        }
        /// <summary>
        /// Registered read-only, so only this class and its subclasses can change the value,
        /// through the key; everyone else reads IsSelectingProperty.
        /// </summary>
        private static readonly DependencyPropertyKey IsSelectingPropertyKey = DependencyProperty.RegisterReadOnly("IsSelecting", typeof(bool), typeof(SelectionManagerContainer), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsSelectingProperty = IsSelectingPropertyKey.DependencyProperty;
        /// <summary>
        /// Plain property with no change notification; the argument is stored as given for callers
        /// to read back.
        /// </summary>
        public object SelectionArg { get; private set; }
        public void StartSelection()
        {
            IsSelecting = true;
        }
        public void StopSelection()
        {
            IsSelecting = false;
        }
        public void SetSelectionArgument(object arg)
        {
            SelectionArg = arg;
        }
        /// <summary>
        /// Leaving the control ends the selection even while the button is still held, so
        /// IsSelecting never stays true after the pointer has gone.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            StopSelection();
            base.OnMouseLeave(e);
        }
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            StartSelection();
            base.OnPreviewMouseLeftButtonDown(e);
        }
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            StopSelection();
            base.OnPreviewMouseLeftButtonUp(e);
        }
    }
}
