/*
 * Represents a break point on a connection path and hands its work to the nearest
 * ConnectionPathControl ancestor, found by walking up the visual tree. The Delete command and
 * left-button drags forward this control's DataContext, cast to a Point, to DeletePathBreak or
 * BeginPathBreakMove on that ancestor. RequestPathBreakEventArgs is immutable event data that
 * pairs a connection with a position.
 */
using DalroVio.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls.Designer
{
    /// <summary>
    /// Represents a break point on a connection path that can be moved or deleted.
    /// </summary>
    public class AnchorPathBreakControl : Control
    {
        #region Fields

        /// <summary>
        /// Routed command that each instance binds to OnDeleteExecuted in its constructor, so
        /// executing it on a break removes that break from its connection.
        /// </summary>
        public static readonly RoutedCommand Delete = new RoutedCommand("Delete", typeof(AnchorPathBreakControl));

        #endregion

        #region Constructor

        /// <summary>
        /// Sets the default style key of the AnchorPathBreakControl class.
        /// </summary>
        static AnchorPathBreakControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AnchorPathBreakControl), new FrameworkPropertyMetadata(typeof(AnchorPathBreakControl)));
        }

        /// <summary>
        /// Creates a new instance of the AnchorPathBreakControl class.
        /// </summary>
        public AnchorPathBreakControl()
        {
            CommandBindings.Add(new CommandBinding(Delete, OnDeleteExecuted));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when no ConnectionPathControl ancestor is found. DataContext must hold a
        /// boxed Point, or the unboxing cast throws.
        /// </summary>
        private void OnDeleteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConnectionPathControl parentConnectionPathControl = DalroVio.Windows.VisualTreeHelper.FindParent<ConnectionPathControl>(this);

            if (parentConnectionPathControl != null)
            {
                parentConnectionPathControl.DeletePathBreak((Point)DataContext);
            }

            return;
        }

        /// <summary>
        /// Marking the press handled keeps bubbling handlers on ancestors, such as the connection
        /// path, from also reacting to a click on the break.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            e.Handled = true;
        }

        /// <summary>
        /// Each move made while the left button is held calls BeginPathBreakMove again with this
        /// break's point. Once the button is up, any mouse capture still held is released.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ConnectionPathControl parentConnectionPathControl = DalroVio.Windows.VisualTreeHelper.FindParent<ConnectionPathControl>(this);
                if (parentConnectionPathControl != null)
                {
                    parentConnectionPathControl.BeginPathBreakMove((Point)DataContext);
                }
            }
            else
            {
                if (IsMouseCaptured)
                    ReleaseMouseCapture();
            }
        }
        #endregion
    }

    /// <summary>
    /// Both values are set once in the constructor and exposed read-only.
    /// </summary>
    public class RequestPathBreakEventArgs : EventArgs
    {
        #region Properties

        private readonly ConnectionPathControl m_Connection;

        public ConnectionPathControl Connection
        {
            get { return m_Connection; }
        }

        private readonly Point m_Position;

        public Point Position
        {
            get { return m_Position; }
        }

        #endregion

        #region Constructor

        public RequestPathBreakEventArgs(ConnectionPathControl connection, Point position)
        {
            m_Connection = connection;
            m_Position = position;
        }
        #endregion
    }
}
