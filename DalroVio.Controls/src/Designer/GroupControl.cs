/*
 * Shows one group in the designer and keeps its IsHighlighted flag in step with the parent
 * DesignerBox's state. When a user turns the flag on or off, the box switches into a
 * GroupEditState for this group, or back to the default state. On load the control finds the
 * enclosing DesignerBoxItem and DesignerBox, holds the box through a weak reference, and
 * subscribes to its StateChanged and SelectionChanged events. When a state change arrives from the
 * box, IsHighlighted is written with m_Ignore set, so the change handler does not push a new state
 * back. Selecting a single group item puts the box into a GroupHighlightState, but only while no
 * group edit is active.
 */
using System;
using DalroVio.Security;
using DalroVio.Windows;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls.Designer.States;
using WeakReference = System.WeakReference;

namespace DalroVio.Controls.Designer
{
    public class GroupControl : ContentControl
    {
        #region Public static fields

        /// <summary>
        /// Whenever the value changes, OnGroupChanged recomputes IsHighlighted from the box's
        /// current state.
        /// </summary>
        public static readonly DependencyProperty GroupProperty = DependencyProperty.Register("Group", typeof(IGroup), typeof(GroupControl),
            new FrameworkPropertyMetadata(null, OnGroupChanged));

        /// <summary>
        /// Changes go to OnIsHighlightedChanged, which switches the box state unless m_Ignore is
        /// set.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register("IsHighlighted", typeof(Boolean), typeof(GroupControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsHighlightedPropertyChanged));

        #endregion Public static fields

        #region Private fields

        /// <summary>
        /// Kept weak so this control does not hold the designer box alive; it is read only through
        /// DesignerBoxParent.
        /// </summary>
        private WeakReference m_DesignerBoxParentReference;

        /// <summary>
        /// Set to true only around writes to IsHighlighted made in code, so OnIsHighlightedChanged
        /// leaves the box state alone. Only writes from outside those spots toggle edit mode.
        /// </summary>
        private Boolean m_Ignore;

        #endregion Private fields

        #region Type constructors

        static GroupControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupControl), new FrameworkPropertyMetadata(typeof(GroupControl)));
        }

        #endregion Type constructors

        #region Type events handlers

        private static void OnGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GroupControl)d).OnGroupChanged(e);
        }

        private static void OnIsHighlightedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GroupControl)d).OnIsHighlightedChanged(e);
        }

        #endregion Type events handlers

        #region Public properties

        public IGroup Group
        {
            get { return (IGroup)GetValue(GroupProperty); }
            set { SetValue(GroupProperty, value); }
        }

        public Boolean IsHighlighted
        {
            get { return (Boolean)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        /// <summary>
        /// Returns null before OnLoaded has found a box, when the control is not inside a
        /// DesignerBoxItem, or after the box has been collected.
        /// </summary>
        protected DesignerBox DesignerBoxParent
        {
            get
            {
                if (m_DesignerBoxParentReference == null)
                    return null;

                if (!m_DesignerBoxParentReference.IsAlive)
                    return null;

                return (DesignerBox)m_DesignerBoxParentReference.Target;
            }
        }

        #endregion Public properties

        #region Constructors

        public GroupControl()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #endregion Constructors

        #region Private events handlers

        private void OnLoaded(Object sender, RoutedEventArgs e)
        {

            #region Events attach/dettach

            // Looks up the template part named "AssignButton" and enables it only when the access
            // manager's check passes. If the template has no such part, nothing is changed.
            LightedToggleButton button = Template.FindName("AssignButton", this) as LightedToggleButton;

            if (button != null)
            {
                button.IsEnabled = AccessManager.Instance.Check("ARMONIA.AUDIOSYSTEM", 2);
            }

            // The box is searched from the DesignerBoxItem, so a control hosted outside an item
            // never gets a box reference.
            DesignerBoxItem designerBoxItemParent = VisualTreeHelper.FindParent<DesignerBoxItem>(this);

            if (designerBoxItemParent != null)
            {
                DesignerBox designerbox = VisualTreeHelper.FindParent<DesignerBox>(designerBoxItemParent);

                if (designerbox != null)
                {
                    m_DesignerBoxParentReference = new WeakReference(designerbox);
                    // Removing the handler before adding it keeps StateChanged from being attached
                    // twice when the control is loaded again.
                    designerbox.StateChanged -= OnDesignerBoxParentStateChanged;
                    designerbox.StateChanged += OnDesignerBoxParentStateChanged;
                    designerbox.SelectionChanged += OnDesignerBoxSelectionChanged;


                }
            }

            #endregion
        }

        private void OnUnloaded(Object sender, RoutedEventArgs e)
        {
            DesignerBox designerbox = DesignerBoxParent;
            if (designerbox != null)
            {
                designerbox.StateChanged -= OnDesignerBoxParentStateChanged;
            }
        }

        /// <summary>
        /// Clears the highlight when the box leaves a GroupEditState for this very group. Example:
        /// the box moves from GroupEditState(G) to Default while this control shows G as
        /// highlighted; IsHighlighted becomes false with m_Ignore set, so the box is not switched
        /// again.
        /// </summary>
        private void OnDesignerBoxParentStateChanged(Object sender, StateChangedEventArgs e)
        {
            IGroup group = Group;
            DesignerBox designerbox = DesignerBoxParent;

            if ((designerbox != null) && (group != null))
            {
                GroupEditState state = e.OldValue as GroupEditState;

                // The comparison is by group reference, so only the control that shows the edited
                // group reacts.
                if ((state != null) && (state.Group == group))
                {
                    if (IsHighlighted)
                    {
                        m_Ignore = true;
                        IsHighlighted = false;
                        m_Ignore = false;
                    }
                }
            }
        }

        /// <summary>
        /// A newly assigned group is shown as highlighted only if the box is already editing that
        /// same group. With no box yet, or a null group, the flag keeps its current value.
        /// </summary>
        protected virtual void OnGroupChanged(DependencyPropertyChangedEventArgs e)
        {
            DesignerBox designerbox = DesignerBoxParent;
            IGroup group = e.NewValue as IGroup;

            if ((designerbox != null) && (group != null))
            {
                GroupEditState state = designerbox.State as GroupEditState;
                m_Ignore = true;
                IsHighlighted = (state != null) && (state.Group == group);
                m_Ignore = false;
            }
        }

        /// <summary>
        /// The new value is not inspected. Any change made from outside toggles the box: it starts
        /// editing this group if the box is not editing it, otherwise it returns to Default.
        /// Example: the box is editing A and the control for B is set; the box becomes
        /// GroupEditState(B), and A's control then un-highlights itself through its StateChanged
        /// handler.
        /// </summary>
        protected virtual void OnIsHighlightedChanged(DependencyPropertyChangedEventArgs e)
        {
            IGroup group = Group;
            DesignerBox designerbox = DesignerBoxParent;

            if (!m_Ignore)
            {
                if ((designerbox != null) && (group != null))
                {
                    GroupEditState state = designerbox.State as GroupEditState;
                    if ((state == null) || (state.Group != group))
                    {
                        designerbox.State = new GroupEditState(group);
                    }
                    else
                    {
                        designerbox.State = DesignerBoxState.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Every GroupControl in the box subscribes to the same event. Because e.Handled is set at
        /// the end, only the first handler to run acts on a given change.
        /// </summary>
        private void OnDesignerBoxSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Exactly one item was added and none removed: if that item's Content is a group, the
            // box highlights that group.
            if ((e.Handled == false) && (e.AddedItems.Count == 1) && (e.RemovedItems.Count == 0))
            {
                ContentControl control = e.AddedItems[0] as ContentControl;

                if (control != null)
                {
                    DesignerBox designerbox = DesignerBoxParent;
                    IGroup group = control.Content as IGroup;

                    if ((designerbox != null) && (group != null))
                    {
                        SetDesignerBoxState(group);
                    }
                }
            }

            // Exactly one group item was deselected and nothing was added: the box goes back to
            // Default.
            if ((e.Handled == false) && (e.AddedItems.Count == 0) && (e.RemovedItems.Count == 1))
            {
                ContentControl control = e.RemovedItems[0] as ContentControl;

                if (control != null)
                {
                    IGroup group = control.Content as IGroup;

                    if (group != null)
                    {
                        SetDesignerBoxState(null);
                    }
                }
            }

            // A selection of more than one item also returns the box to Default.
            if ((e.Handled == false) && (DesignerBoxParent.SelectedItems.Count > 1))
            {
                SetDesignerBoxState(null);
            }

            e.Handled = true;
        }

        #endregion Private events handlers

        #region Private methods

        /// <summary>
        /// Does nothing while the box is in a GroupEditState, so selection never interrupts an
        /// edit. With a group, it sets a GroupHighlightState unless the box is already highlighting
        /// that group, which avoids raising a redundant state change. With null, it sets Default.
        /// </summary>
        private void SetDesignerBoxState(IGroup group)
        {
            DesignerBox designerbox = DesignerBoxParent;

            if (designerbox != null)
            {
                GroupEditState state = designerbox.State as GroupEditState;

                if (state == null)
                {
                    if (group != null)
                    {
                        GroupHighlightState groupState = designerbox.State as GroupHighlightState;

                        if ((groupState == null) || (groupState.Group != group))
                        {
                            designerbox.State = new GroupHighlightState(group);
                        }
                    }
                    else
                    {
                        designerbox.State = DesignerBoxState.Default;
                    }
                }
            }
        }

        #endregion Private methods
    }
}
