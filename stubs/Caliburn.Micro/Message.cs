// Stand-in for Caliburn.Micro's Message (old synchronous API): the attached handler that actions
// of an element (and of its children) are sent to.
using System.Windows;

namespace Caliburn.Micro
{
    public static class Message
    {
        /// <summary>
        /// The object the element's actions are invoked on; inherited by the children.
        /// </summary>
        public static readonly DependencyProperty HandlerProperty =
            DependencyProperty.RegisterAttached("Handler", typeof(object), typeof(Message),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Sets the action handler of the element without touching its data context.
        /// </summary>
        public static void SetHandler(DependencyObject d, object value)
        {
            d.SetValue(HandlerProperty, value);
        }

        public static object GetHandler(DependencyObject d)
        {
            return d.GetValue(HandlerProperty);
        }
    }
}
