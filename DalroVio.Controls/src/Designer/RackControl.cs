namespace DalroVio.Controls.Designer
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A rack drawn on the designer: its <see cref="RackItemControl"/> slots hold designer items, which
    /// join the rack's group (their <see cref="DesignerBox.GroupIDProperty"/> is the rack's <see cref="Id"/>).
    /// </summary>
    public class RackControl : Control
    {
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register(
            "Id", typeof(string), typeof(RackControl), new FrameworkPropertyMetadata(string.Empty));

        static RackControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RackControl), new FrameworkPropertyMetadata(typeof(RackControl)));
        }

        public RackControl()
        {
            // Each rack gets its own group id unless one is bound or set.
            SetCurrentValue(IdProperty, Guid.NewGuid().ToString());
        }

        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }
    }
}
