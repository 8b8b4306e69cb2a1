/*
 * Shows one groupable item in the designer and uses the read-only properties IsHighlighted,
 * CanBeHighlighted, IsInError and ErrorCode to show how the item relates to the group the parent
 * DesignerBox is editing or highlighting. On load it finds the enclosing DesignerBox and
 * SelectionManagerContainer and keeps both through weak references. It re-evaluates these
 * properties whenever the box's State changes or the item's Groups collection changes. A click, or
 * entering the control during a drag selection, adds the item to or removes it from the edited
 * group through ToggleHighlight, and the same input can be forwarded to a LinkedGroupableControl.
 * The small Set and Reset helpers are the only writers of the four visual properties, which keeps
 * them consistent with each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Controls.Designer.States;
using DalroVio.Security;
using DalroVio.Windows;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;

namespace DalroVio.Controls.Designer
{
    public class GroupableControl : ContentControl
    {
        #region Private fields

        /// <summary>
        /// Weak references so this control does not keep its parents alive; each is read through
        /// the matching property and yields null once its target is collected.
        /// </summary>
        private WeakReference m_DesignerBoxParentReference;
        private WeakReference m_selectionManagerParentReference;

        #endregion Private fields

        #region Private static fields

        /// <summary>
        /// The read-only properties below can only be written through their keys, which means
        /// through the protected setters.
        /// </summary>
        private static readonly DependencyPropertyKey IsHighlightedPropertyKey = DependencyProperty.RegisterReadOnly("IsHighlighted", typeof(Boolean), typeof(GroupableControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        private static readonly DependencyPropertyKey IsInErrorPropertyKey = DependencyProperty.RegisterReadOnly("IsInError", typeof(Boolean), typeof(GroupableControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Holds the reason CanGroup gave for refusing the item, and None whenever the item is not
        /// in error.
        /// </summary>
        private static readonly DependencyPropertyKey ErrorCodePropertyKey = DependencyProperty.RegisterReadOnly("ErrorCode", typeof(CanGroupErrors), typeof(GroupableControl),
            new FrameworkPropertyMetadata(CanGroupErrors.None));

        /// <summary>
        /// Changes go to OnGroupableChanged, which moves the Groups subscription to the new value
        /// and recomputes the visuals.
        /// </summary>
        public static readonly DependencyProperty GroupableProperty = DependencyProperty.Register("Groupable", typeof(IGroupable), typeof(GroupableControl),
            new FrameworkPropertyMetadata(null, OnGroupableChanged));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(String), typeof(GroupableControl),
            new FrameworkPropertyMetadata(""));

        public static readonly DependencyProperty IsHighlightedProperty = IsHighlightedPropertyKey.DependencyProperty;
        public static readonly DependencyProperty IsInErrorProperty = IsInErrorPropertyKey.DependencyProperty;
        public static readonly DependencyProperty ErrorCodeProperty = ErrorCodePropertyKey.DependencyProperty;

        /// <summary>
        /// True only after SetAsHighlighted or SetAsNotHighlighted. Every reset and every error
        /// sets it false, and TrySetIsHilighted then refuses to toggle.
        /// </summary>
        private static readonly DependencyPropertyKey CanBeHighlightedPropertyKey = DependencyProperty.RegisterReadOnly("CanBeHighlighted", typeof(Boolean), typeof(GroupableControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty CanBeHighlightedProperty = CanBeHighlightedPropertyKey.DependencyProperty;

        public static readonly DependencyProperty LinkedGroupableControlProperty = DependencyProperty.Register("LinkedGroupableControl", typeof(GroupableControl), typeof(GroupableControl),
            new FrameworkPropertyMetadata(null, OnLinkedGroupableChanged));

        /// <summary>
        /// An ordinary writable property; OnLinkedGroupableChanged reads it to decide whether to
        /// move membership.
        /// </summary>
        private static readonly DependencyProperty IsLinkingMasterProperty = DependencyProperty.Register("IsLinkingMaster", typeof(Boolean), typeof(GroupableControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion Private static fields

        #region Type constructors

        static GroupableControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupableControl), new FrameworkPropertyMetadata(typeof(GroupableControl)));
        }

        #endregion Type constructors

        #region Type events handlers

        private static void OnGroupableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GroupableControl)d).OnGroupableChanged(e);
        }

        private static void OnLinkedGroupableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion Type events handlers

        #region Public properties

        public Boolean CanBeHighlighted
        {
            get { return (Boolean)GetValue(CanBeHighlightedProperty); }
            protected set { SetValue(CanBeHighlightedPropertyKey, value); }
        }

        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public IGroupable Groupable
        {
            get { return (IGroupable)GetValue(GroupableProperty); }
            // The value is not stored directly. Instead the property is bound one way to the given
            // object, so each assignment replaces the previous binding.
            set
            {
                Binding b = new Binding();
                b.Source = value;
                b.Mode = BindingMode.OneWay;

                SetBinding(GroupableProperty, b);
            }
        }

        public GroupableControl LinkedGroupableControl
        {
            get { return (GroupableControl)GetValue(LinkedGroupableControlProperty); }
            set { SetValue(LinkedGroupableControlProperty, value); }
        }

        public Boolean IsLinkingMaster
        {
            get { return (Boolean)GetValue(IsLinkingMasterProperty); }
            set { SetValue(IsLinkingMasterProperty, value); }
        }

        public Boolean IsHighlighted
        {
            get { return (Boolean)GetValue(IsHighlightedProperty); }
            protected set { SetValue(IsHighlightedPropertyKey, value); }
        }
        public Boolean IsInError
        {
            get { return (Boolean)GetValue(IsInErrorProperty); }
            protected set { SetValue(IsInErrorPropertyKey, value); }
        }
        public CanGroupErrors ErrorCode
        {
            get { return (CanGroupErrors)GetValue(ErrorCodeProperty); }
            protected set { SetValue(ErrorCodePropertyKey, value); }
        }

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

        protected SelectionManagerContainer SelectionManagerParent
        {
            get
            {
                if (m_selectionManagerParentReference == null)
                    return null;

                if (!m_selectionManagerParentReference.IsAlive)
                    return null;

                return (SelectionManagerContainer)m_selectionManagerParentReference.Target;
            }
        }

        /// <summary>
        /// Holds the edit states in which this control was toggled. Toggling again in the same
        /// group removes the entry.
        /// </summary>
        protected List<GroupEditState> DesignerBoxStateList { get; private set; }

        #endregion Public properties

        #region Constructors
        
        public GroupableControl()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // Each instance gets its own list, so membership bookkeeping is never shared between
            // controls.
            DesignerBoxStateList = new List<GroupEditState>();
        }

        #endregion Constructors

        #region Private events handlers

        private void OnLoaded(Object sender, RoutedEventArgs e)
        {
            #region Events attach/dettach

            // The box is searched from the DesignerBoxItem. Without an item the visuals are left
            // unchanged; with an item but no box they are reset.
            DesignerBoxItem designerBoxItemParent = VisualTreeHelper.FindParent<DesignerBoxItem>(this);

            if (designerBoxItemParent != null)
            {
                DesignerBox designerbox = VisualTreeHelper.FindParent<DesignerBox>(designerBoxItemParent);

                if (designerbox != null)
                {
                    m_DesignerBoxParentReference = new WeakReference(designerbox);

                    designerbox.StateChanged += OnDesignerBoxParentStateChanged;

                    // The box's current state is evaluated right away, so an item loaded while a
                    // group edit is already running still shows its membership.
                    CheckStateForHighlight(designerbox.State);
                }
                else
                {
                    ResetVisualState();
                }
            }

            // The selection manager is found independently of the box and is only needed for drag
            // selection.
            SelectionManagerContainer selMngrCont = VisualTreeHelper.FindParent<SelectionManagerContainer>(this);

            if (selMngrCont != null)
            {
                m_selectionManagerParentReference = new WeakReference(selMngrCont);
            }

            IGroupable groupable = Groupable;
            if (groupable != null)
            {
                // The subscription is made only while loaded. OnGroupableChanged subscribes only
                // when IsLoaded is true, so the handler is attached once per load.
                groupable.Groups.CollectionChanged += OnGroupsCollectionChanged;
            }

            #endregion
        }
        /// <summary>
        /// Visuals are reset only when a box was found, while the Groups handler is detached in
        /// every case.
        /// </summary>
        private void OnUnloaded(Object sender, RoutedEventArgs e)
        {
            DesignerBox designerbox = DesignerBoxParent;

            #region Events attach/dettach

            if (designerbox != null)
            {
                designerbox.StateChanged -= OnDesignerBoxParentStateChanged;
                ResetVisualState();
            }

            IGroupable groupable = Groupable;
            if (groupable != null)
            {
                groupable.Groups.CollectionChanged -= OnGroupsCollectionChanged;
            }


            #endregion
        }

        void OnDesignerBoxParentStateChanged(Object sender, StateChangedEventArgs e)
        {
            IGroupable groupable = Groupable;
            if (groupable != null)
            {
                CheckStateForHighlight(e.NewValue);
            }
            else
            {
                SetAsNotHighlighted();
            }
        }

        /// <summary>
        /// The work runs at once on the dispatcher thread, or is queued at Background priority when
        /// the property changes on another thread. This is needed because the visual properties
        /// belong to the dispatcher thread. The new groupable is subscribed only when the control
        /// is loaded, since otherwise OnLoaded attaches the handler.
        /// </summary>
        protected virtual void OnGroupableChanged(DependencyPropertyChangedEventArgs e)
        {

            Action ra = () =>
            {
                IGroupable oldGroupable = e.OldValue as IGroupable;
                if (oldGroupable != null)
                {
                    oldGroupable.Groups.CollectionChanged -= OnGroupsCollectionChanged;
                }

                IGroupable newGroupable = e.NewValue as IGroupable;
                if (newGroupable != null)
                {
                    if (IsLoaded)
                    {
                        newGroupable.Groups.CollectionChanged += OnGroupsCollectionChanged;
                    }

                    DesignerBox parent = DesignerBoxParent;
                    if (parent != null)
                    {
                        CheckStateForHighlight(parent.State);
                    }
                    else
                    {
                        SetAsNotHighlighted();
                    }
                }
                else
                {
                    ResetVisualState();
                }
            };

            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, ra);
            }
            else
            {
                ra();
            }
        }

        /// <summary>
        /// Only when this control is not the linking master, it moves its groupable out of every
        /// group recorded in its own list and into every group recorded in the linked control's
        /// list. Example: own list [A] and linked list [B] means the item leaves A and joins B.
        /// </summary>
        protected virtual void OnLinkedGroupableChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsLinkingMaster)
            {
                IGroupable currentGroupable = Groupable;
                foreach (GroupEditState ges in DesignerBoxStateList)
                {
                    ges.Group.Members.Remove(currentGroupable);
                }

                if (LinkedGroupableControl != null)
                {
                    foreach (GroupEditState ges in LinkedGroupableControl.DesignerBoxStateList)
                    {
                        ges.Group.Members.Add(currentGroupable);
                    }
                }
            }
        }

        /// <summary>
        /// While the box edits group G: adding G to the item's Groups highlights the item, and
        /// removing G shows it as toggleable but not highlighted. Any other change, including a
        /// reset where NewItems and OldItems are null, clears the visuals.
        /// </summary>
        private void OnGroupsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            Action ra = () =>
            {
                DesignerBox parent = DesignerBoxParent;
                if (parent != null)
                {
                    GroupEditState ges = parent.State as GroupEditState;
                    if (ges != null)
                    {
                        if ((e.NewItems != null) && (e.NewItems.Contains(ges.Group)))
                        {
                            SetAsHighlighted();
                        }
                        else if ((e.OldItems != null) && (e.OldItems.Contains(ges.Group)))
                        {
                            SetAsNotHighlighted();
                        }
                        else
                        {
                            ResetVisualState();
                        }
                    }
                    else
                    {
                        ResetVisualState();
                    }
                }
                else
                {
                    ResetVisualState();
                }
            };

            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Background, ra);
            }
            else
            {
                ra();
            }
        }
        #endregion Private events handlers

        /// <summary>
        /// Acts only when toggling is allowed and value differs from the current highlight; in that
        /// case it flips membership through ToggleHighlight.
        /// </summary>
        public void TrySetIsHilighted(Boolean value)
        {
            if ((CanBeHighlighted) && (value != IsHighlighted))
            {
                ToggleHighlight();
            }
        }

        #region Private methods

        /// <summary>
        /// Under a GroupEditState(G), the outcome is one of four. A member of G is highlighted. An
        /// item G may group and whose CanGroup succeeds is toggleable but not highlighted. An item
        /// whose CanGroup fails is put in error with the returned code. Any other item is reset.
        /// Under a GroupHighlightState the item is only highlighted when it is a member. Any other
        /// state, or a null Groupable, resets.
        /// </summary>
        private void CheckStateForHighlight(DesignerBoxState state)
        {
            IGroupable groupable = Groupable;
            if (groupable != null)
            {
                GroupEditState ges = state as GroupEditState;
                if (ges != null)
                {
                    if (groupable.Groups.Contains(ges.Group))
                    {
                        SetAsHighlighted();
                    }
                    else if (groupable.CanBeGroupedBy(ges.Group))
                    {
                        CanGroupErrors error;
                        if (ges.Group.CanGroup(groupable, out error))
                        {
                            SetAsNotHighlighted();
                        }
                        else
                        {
                            SetAsInError(error);
                        }
                    }
                    else
                    {
                        ResetVisualState();
                    }
                }
                else
                {
                    GroupHighlightState ghs = state as GroupHighlightState;
                    if (ghs != null)
                    {
                        if (groupable.Groups.Contains(ghs.Group))
                        {
                            SetAsHighlighted();
                        }
                        else
                        {
                            ResetVisualState();
                        }
                    }
                    else
                    {
                        ResetVisualState();
                    }
                }
            }
            else
            {
                ResetVisualState();
            }
        }

        /// <summary>
        /// Clearing the highlight first also clears CanBeHighlighted, so an item in error cannot be
        /// toggled through TrySetIsHilighted.
        /// </summary>
        private void SetAsInError(CanGroupErrors errorCode)
        {
            ResetHighlightState();

            IsInError = true;
            ErrorCode = errorCode;
        }

        private void SetAsHighlighted()
        {
            ResetErrorState();

            IsHighlighted = true;
            CanBeHighlighted = true;
        }

        private void SetAsNotHighlighted()
        {
            ResetErrorState();

            IsHighlighted = false;
            CanBeHighlighted = true;
        }

        private void ResetVisualState()
        {
            ResetErrorState();
            ResetHighlightState();
        }

        private void ResetHighlightState()
        {
            IsHighlighted = false;
            CanBeHighlighted = false;
        }

        private void ResetErrorState()
        {
            IsInError = false;
            ErrorCode = CanGroupErrors.None;
        }

        #endregion Private methods

        #region Overrides

        /// <summary>
        /// The selection manager is given the value a drag should apply, which is the opposite of
        /// the current highlight. Handled is set only when a toggle actually happened. In the
        /// forwarded call e.Source is still this control rather than the linked one, so the Source
        /// check stops the event from bouncing back.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);

            SelectionManagerContainer parent = SelectionManagerParent;
            if (parent != null)
            {
                parent.SetSelectionArgument(!IsHighlighted);
            }

            e.Handled = ToggleHighlight();

            if ((LinkedGroupableControl != null) && (e.Source == this))
            {
                LinkedGroupableControl.OnPreviewMouseLeftButtonDown(e);
            }
        }

        /// <summary>
        /// Works only while the box is in a GroupEditState and a groupable is set, and returns true
        /// in exactly that case. Membership flips: a member is removed from the edited group's
        /// Members, and any other item is offered to it through TryAdd.
        /// </summary>
        public Boolean ToggleHighlight()
        {
            IGroupable groupable = Groupable;
            DesignerBox designer = DesignerBoxParent;

            if ((designer != null) && (groupable != null))
            {
                GroupEditState state = designer.State as GroupEditState;

                if (state != null)
                {
                    // The lookup is by group, so a group with no entry gets the current state
                    // added, and a group that has an entry gets the current state removed.
                    if (DesignerBoxStateList.Find(ges => ges.Group == state.Group) == null)
                    {
                        DesignerBoxStateList.Add(state);
                    }
                    else
                    {
                        DesignerBoxStateList.Remove(state);
                    }

                    if (groupable.Groups.Contains(state.Group))
                        state.Group.Members.Remove(groupable);
                    else
                    {
                        state.Group.Members.TryAdd(groupable);
                    }

                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// With the left button held during a drag selection, only items whose highlight differs
        /// from the argument set on mouse down are toggled. This way one drag applies the same on
        /// or off value to every item it crosses, and the linked control is forwarded to only from
        /// the original source.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                SelectionManagerContainer parent = SelectionManagerParent;
                if ((parent != null) && (parent.IsSelecting))
                {
                    if (IsHighlighted != (Boolean)parent.SelectionArg)
                    {
                        ToggleHighlight();

                        if ((LinkedGroupableControl != null) && (e.Source == this))
                        {
                            LinkedGroupableControl.OnMouseEnter(e);
                        }
                    }
                }
            }

            base.OnMouseEnter(e);
        }

        #endregion Overrides
    }
}
