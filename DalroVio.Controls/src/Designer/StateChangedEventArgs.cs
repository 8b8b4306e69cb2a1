/*
 * Routed event arguments that carry a DesignerBox state transition. The old and new values are
 * fixed at construction and exposed read-only, so every handler along the route sees the same
 * pair.
 */
using System.Windows;
namespace DalroVio.Controls.Designer
{
    public class StateChangedEventArgs : RoutedEventArgs
    {
        private readonly DesignerBoxState m_NewValue;
        private readonly DesignerBoxState m_OldValue;
        public DesignerBoxState OldValue
        {
            get { return m_OldValue; }
        }
        public DesignerBoxState NewValue
        {
            get { return m_NewValue; }
        }
        public StateChangedEventArgs(RoutedEvent routedEvent, object source, DesignerBoxState oldValue, DesignerBoxState newValue)
            : base(routedEvent, source)
        {
            m_OldValue = oldValue;
            m_NewValue = newValue;
        }
    }
}
