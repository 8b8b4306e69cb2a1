using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Armonia.Workspace.Controls
{
    /// <summary>
    /// Provides base information for buttons that open a pop-up when pressed that allows element selection (i.e. route assignment)
    /// </summary>
    public abstract class BaseAssignableButton : ToggleButton
    {
        private static readonly DependencyPropertyKey IsAssigningPropertyKey;

        /// <summary>
        /// Identifies the <see cref="IsAssigningBackground"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsAssigningBackgroundProperty;

        /// <summary>
        /// Identifies the <see cref="IsAssigning"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsAssigningProperty;

        /// <summary>
        /// Gets a value indicating if this element is assigning
        /// </summary>
        public bool IsAssigning
        {
            get { return (bool)GetValue(IsAssigningProperty); }
            private set { SetValue(IsAssigningPropertyKey, value); }
        }

        /// <summary>
        /// Gets/sets the background color of this component when <see cref="IsAssigning"/> is true
        /// </summary>
        public Brush IsAssigningBackground
        {
            get { return (Brush)GetValue(IsAssigningBackgroundProperty); }
            set { SetValue(IsAssigningBackgroundProperty, value); }
        }

        /// <summary>
        /// Contains whether this instance is starting or stopping list assignment
        /// </summary>
        protected bool IsStartStopping;

        /// <summary>
        /// IsAssigning is read-only from outside. Only StartAssign and StopAssign set it, through
        /// the private key.
        /// </summary>
        static BaseAssignableButton()
        {
            IsAssigningPropertyKey = DependencyProperty.RegisterReadOnly("IsAssigning", typeof(bool), typeof(BaseAssignableButton), new PropertyMetadata(false, onIsAssigningChanged));
            IsAssigningBackgroundProperty = DependencyProperty.Register("IsAssigningBackground", typeof(Brush), typeof(BaseAssignableButton), new PropertyMetadata(null));
            IsAssigningProperty = IsAssigningPropertyKey.DependencyProperty;
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseAssignableButton), new FrameworkPropertyMetadata(typeof(BaseAssignableButton)));
        }

        /// <summary>
        /// Occurs when the <see cref="IsAssigning"/> property has changed
        /// </summary>
        private static void onIsAssigningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elem = d as BaseAssignableButton;

            if (elem == null)
                return;

            elem.onIsAssigningChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Occurs when the <see cref="IsAssigning"/> property has changed
        /// </summary>
        private void onIsAssigningChanged(bool oldValue, bool newValue)
        {
            // Keeps IsChecked in step with IsAssigning. Because IsChecked is set only when it
            // differs, setting it from here does not loop back through OnChecked, since
            // StartAssign and StopAssign return early once IsAssigning already holds the value.
            if ((IsChecked == newValue) == false)
                IsChecked = newValue;
        }

        /// <summary>
        /// Occurs when assigning process is started
        /// </summary>
        protected virtual void OnAssignBegin()
        { }

        /// <summary>
        /// Occurs when assigning process is ended
        /// </summary>
        protected virtual void OnAssignEnd()
        { }

        /// <summary>
        /// StartAssign runs before the base handler raises Checked, so listeners already see
        /// IsAssigning as true.
        /// </summary>
        protected override void OnChecked(RoutedEventArgs e)
        {
            StartAssign();
            base.OnChecked(e);
        }

        /// <summary>
        /// StopAssign runs before the base handler raises Unchecked.
        /// </summary>
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            StopAssign();
            base.OnUnchecked(e);
        }

        /// <summary>
        /// Starts the assignment mode. Called when <see cref="IsAssigning"/> is true
        /// </summary>
        protected void StartAssign()
        {
            // The guard makes repeated calls do nothing, so OnAssignBegin runs once per
            // transition.
            if (IsAssigning)
                return;

            // IsStartStopping stays true while the property change callback and OnAssignBegin run.
            // An exception in either leaves it true.
            IsStartStopping = true;

            IsAssigning = true;

            OnAssignBegin();

            IsStartStopping = false;
        }

        /// <summary>
        /// Stops the assignment mode. Called when <see cref="IsAssigning"/> is false
        /// </summary>
        protected void StopAssign()
        {
            if (IsAssigning == false)
                return;

            // IsStartStopping stays true while the property change callback and OnAssignEnd run.
            // An exception in either leaves it true.
            IsStartStopping = true;

            IsAssigning = false;

            OnAssignEnd();

            IsStartStopping = false;
        }
    }
}
