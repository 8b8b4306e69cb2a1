using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Armonia.UI.Behaviors
{
    /// <summary>
    /// Runs a command when its key chord (Modifiers + Key) is pressed anywhere in the window of the element the
    /// behaviour is attached to (Armonia.Workspace's rooms navigator gives its rename, delete and add buttons their shortcuts).
    /// </summary>
    public class KeyboardShortcutBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ModifiersProperty = DependencyProperty.Register(
            "Modifiers", typeof(ModifierKeys), typeof(KeyboardShortcutBehavior), new PropertyMetadata(ModifierKeys.None));

        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register(
            "Key", typeof(Key), typeof(KeyboardShortcutBehavior), new PropertyMetadata(Key.None));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(KeyboardShortcutBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(KeyboardShortcutBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty ExecuteProperty = DependencyProperty.Register(
            "Execute", typeof(KeyboardShortcutExecution), typeof(KeyboardShortcutBehavior), new PropertyMetadata(KeyboardShortcutExecution.Once));

        private readonly Dictionary<DependencyProperty, Binding> m_markupBindings = new Dictionary<DependencyProperty, Binding>();
        private Window m_window;

        public ModifierKeys Modifiers
        {
            get { return (ModifierKeys)GetValue(ModifiersProperty); }
            set { SetValue(ModifiersProperty, value); }
        }

        public Key Key
        {
            get { return (Key)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public KeyboardShortcutExecution Execute
        {
            get { return (KeyboardShortcutExecution)GetValue(ExecuteProperty); }
            set { SetValue(ExecuteProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // The behaviour is outside the element tree: its bindings read the element's data context, and
            // "RelativeSource Self" means the element.
            rebind(CommandProperty);
            rebind(CommandParameterProperty);
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
            AssociatedObject.DataContextChanged += AssociatedObject_DataContextChanged;
            if (AssociatedObject.IsLoaded)
                hookWindow();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
            AssociatedObject.DataContextChanged -= AssociatedObject_DataContextChanged;
            unhookWindow();
            base.OnDetaching();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            hookWindow();
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            unhookWindow();
        }

        private void AssociatedObject_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            rebind(CommandProperty);
            rebind(CommandParameterProperty);
        }

        private void hookWindow()
        {
            unhookWindow();
            m_window = Window.GetWindow(AssociatedObject);
            if (m_window != null)
                m_window.PreviewKeyDown += Window_PreviewKeyDown;
        }

        private void unhookWindow()
        {
            if (m_window != null)
                m_window.PreviewKeyDown -= Window_PreviewKeyDown;
            m_window = null;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // "Once": a held chord runs the command for the first key press only, not for the key repeats.
            if (Execute == KeyboardShortcutExecution.Once && e.IsRepeat)
                return;

            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key != Key || Keyboard.Modifiers != Modifiers)
                return;

            var command = Command;
            var parameter = CommandParameter;
            if (command == null || !command.CanExecute(parameter))
                return;

            command.Execute(parameter);
            e.Handled = true;
        }

        /// <summary>
        /// Points a binding of the markup that names no source at the element's data context, and one with
        /// "RelativeSource Self" at the element. The markup's binding is kept, so a new data context rebinds it.
        /// </summary>
        private void rebind(DependencyProperty property)
        {
            Binding original;
            if (!m_markupBindings.TryGetValue(property, out original))
            {
                original = BindingOperations.GetBinding(this, property);
                m_markupBindings[property] = original;
            }

            if (original == null || original.ElementName != null || original.Source != null)
                return;

            object source;
            if (original.RelativeSource == null)
                source = AssociatedObject.DataContext;
            else if (original.RelativeSource.Mode == RelativeSourceMode.Self)
                source = AssociatedObject;
            else
                return;

            BindingOperations.SetBinding(this, property, new Binding
            {
                Path = original.Path,
                Mode = original.Mode,
                Converter = original.Converter,
                ConverterParameter = original.ConverterParameter,
                Source = source
            });
        }
    }
}
