/*
 * Makes a selectable border that can assign its zoneable items to the zone or sub-zone picked in
 * the selection holder, or take them off it. Items come from Zoneable and Zoneables, merged by
 * GetAllZoneables. When the holder also implements IProvideAssignItem, the border listens for
 * changes to its SelectionItem and recomputes IsEnabledOnSelection. TrySetIsSelected then checks
 * that flag before changing membership. Subscriptions are made on load or holder change and
 * dropped on unload or holder replacement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Controls;
using DalroVio.Controls.Interfaces;
using Caliburn.Micro;

namespace DalroVio.Audio.Controls
{
    /// <summary>
    /// A MultiSelectableBorder that can be associted to an IZoneable Element
    /// </summary>
    public class ZoneableMultiSelectableBorder : MultiSelectableBorder
    {
        #region Properties

        /// <summary>
        /// When true, selecting the border edits the Zoned or SubZoned list of the selected zone
        /// instead of only toggling selection; it also gates IsEnabledOnSelection for zone and
        /// sub-zone selections.
        /// </summary>
        public static readonly DependencyProperty AssignToZoneOnSelectionProperty =
            DependencyProperty.Register("AssignToZoneOnSelection", typeof(bool), typeof(ZoneableMultiSelectableBorder), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty AvoidZoneablesSelectionProperty =
            DependencyProperty.Register("AvoidZoneablesSelection", typeof(bool), typeof(ZoneableMultiSelectableBorder), new FrameworkPropertyMetadata(false));



        /// <summary>
        /// Changing this value calls OnZoneableChanged, which refreshes the holder's selection.
        /// </summary>
        public static readonly DependencyProperty ZoneableProperty =
            DependencyProperty.Register("Zoneable", typeof(IZoneable), typeof(ZoneableMultiSelectableBorder), new FrameworkPropertyMetadata(null, onZoneableChanged));

        public static readonly DependencyProperty ZoneablesProperty =
            DependencyProperty.Register("Zoneables", typeof(IEnumerable<IZoneable>), typeof(ZoneableMultiSelectableBorder), new FrameworkPropertyMetadata(null, onZoneablesChanged));


        public static readonly DependencyProperty CompleteSelectionProperty =
            DependencyProperty.Register("CompleteSelection", typeof(bool), typeof(ZoneableMultiSelectableBorder), new PropertyMetadata(true));


        /// <summary>
        /// Defaults to true, so the border stays usable until a zone or sub-zone selection says
        /// otherwise.
        /// </summary>
        public static readonly DependencyProperty IsEnabledOnSelectionProperty =
            DependencyProperty.Register("IsEnabledOnSelection", typeof(bool), typeof(ZoneableMultiSelectableBorder), new FrameworkPropertyMetadata(true));
        #endregion

        #region Members
        /// <summary>
        /// The IZoneable associated to this Border
        /// </summary>
        public IZoneable Zoneable
        {
            get { return (IZoneable)GetValue(ZoneableProperty); }
            set { SetValue(ZoneableProperty, value); }
        }
        public bool CompleteSelection { get { return (bool)GetValue(CompleteSelectionProperty); } set { SetValue(CompleteSelectionProperty, value); } }

        /// <summary>
        /// List of IZoneable assocuated to this border
        /// </summary>
        public IEnumerable<IZoneable> Zoneables
        {
            get { return (IEnumerable<IZoneable>)GetValue(ZoneablesProperty); }
            set { SetValue(ZoneablesProperty, value); }
        }

        /// <summary>
        /// On selection its flag the selected Zone/SubZone as 'zoned' for the current zoneable items
        /// </summary>
        public bool AssignToZoneOnSelection
        {
            get { return (bool)GetValue(AssignToZoneOnSelectionProperty); }
            set { SetValue(AssignToZoneOnSelectionProperty, value); }
        }

        public bool AvoidZoneablesSelection
        {
            get { return (bool)GetValue(AvoidZoneablesSelectionProperty); }
            set { SetValue(AvoidZoneablesSelectionProperty, value); }
        }
        /// <summary>
        /// Read only flag that specify if the associated border is enabled
        /// </summary>
        public bool IsEnabledOnSelection
        {
            get { return (bool)GetValue(IsEnabledOnSelectionProperty); }
            private set { SetValue(IsEnabledOnSelectionProperty, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Subscriptions are handled only when the holder implements IProvideAssignItem. Removing
        /// before adding keeps one handler even if Loaded fires more than once.
        /// </summary>
        protected override void Control_Loaded(object sender, RoutedEventArgs e)
        {
            base.Control_Loaded(sender, e);
            if (!(SelectionHolder is IProvideAssignItem assignGroupProvider))
                return;
            evaluateIsEnabledOnSelection();
            assignGroupProvider.PropertyChanged -= assignGroupProvider_PropertyChanged;
            assignGroupProvider.PropertyChanged += assignGroupProvider_PropertyChanged;
        }

        /// <summary>
        /// Unsubscribes before the base cleanup so a detached border no longer reacts to the
        /// holder's SelectionItem changes.
        /// </summary>
        protected override void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            if (SelectionHolder is IProvideAssignItem assignGroupProvider)
            {
                assignGroupProvider.PropertyChanged -= assignGroupProvider_PropertyChanged;
            }
            base.Control_Unloaded(sender, e);
        }

        private void assignGroupProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged may be raised off the UI thread, and the dependency property must be
            // set on the dispatcher thread, so the re-evaluation is marshalled with Caliburn's
            // Execute.OnUIThread.
            if (e.PropertyName == nameof(IProvideAssignItem.SelectionItem))
                Execute.OnUIThread(evaluateIsEnabledOnSelection);
        }

        /// <summary>
        /// Sets the flag from the holder's current SelectionItem. For a zone it needs
        /// AssignToZoneOnSelection plus at least one item, and every item must accept the zone. For
        /// example, with items A and B where only A can be assigned, the flag becomes false. Any
        /// other selection, including null, enables the border.
        /// </summary>
        private void evaluateIsEnabledOnSelection()
        {
            if (!(this.SelectionHolder is IProvideAssignItem assignGroupProvider))
                return;

            switch (assignGroupProvider.SelectionItem)
            {
                case IZone zone:
                    var validZoned = GetAllZoneables();

                    IsEnabledOnSelection = AssignToZoneOnSelection && validZoned.Count > 0 && validZoned.All(g => g.CanBeAssignedTo(zone));
                    break;

                case ISubZone subzone:
                    // Only items that also implement ISubZoneable count here. With items [A, B]
                    // where only B is an ISubZoneable, just B is checked.
                    var validSubzoned = GetAllZoneables().OfType<ISubZoneable>().ToList();
                    IsEnabledOnSelection = AssignToZoneOnSelection && validSubzoned.Count > 0 && validSubzoned.All(g => g.CanBeAssignedTo(subzone));
                    break;
                default:
                    IsEnabledOnSelection = true;
                    break;
            }
        }

        private static void onZoneableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ZoneableMultiSelectableBorder)d).OnZoneableChanged((IZoneable)e.OldValue, (IZoneable)e.NewValue);
        }

        private static void onZoneablesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ZoneableMultiSelectableBorder)d).OnZoneablesChanged((IEnumerable<IZoneable>)e.OldValue, (IEnumerable<IZoneable>)e.NewValue);
        }

        /// <summary>
        /// Puts Zoneable first, then adds each Zoneables entry not already in the list. Zoneable A
        /// with Zoneables [A, B] gives [A, B]. The result is empty when both are null.
        /// </summary>
        protected virtual List<IZoneable> GetAllZoneables()
        {
            var myItems = new List<IZoneable>();

            if (Zoneable != null)
                myItems.Add(Zoneable);

            if (Zoneables != null)
                myItems.AddRange(Zoneables.Where(x => !myItems.Contains(x)));

            return myItems;
        }

        /// <summary>
        /// Moves the handler from the old holder to the new one. The -= before += keeps a single
        /// subscription if the same provider is set again.
        /// </summary>
        protected override void OnSelectionHolderChanged(ISelectionHolder oldValue, ISelectionHolder newValue)
        {
            base.OnSelectionHolderChanged(oldValue, newValue);

            if (oldValue is IProvideAssignItem oldProvider)
                oldProvider.PropertyChanged -= assignGroupProvider_PropertyChanged;

            if (newValue is IProvideAssignItem newProvider)
            {
                newProvider.PropertyChanged -= assignGroupProvider_PropertyChanged;
                newProvider.PropertyChanged += assignGroupProvider_PropertyChanged;
            }
        }

        /// <summary>
        /// Does nothing without a holder. Otherwise it passes the previous item (if any) and the
        /// list from GetFullItemsToSelect to UpdateSelection.
        /// </summary>
        protected virtual void OnZoneableChanged(IZoneable oldZoneable, IZoneable newZoneable)
        {
            if (SelectionHolder == null)
                return;

            var myItems = new List<object>();
            if (oldZoneable != null)
                myItems.Add(oldZoneable);

            var Itemstoselect = GetFullItemsToSelect();

            UpdateSelection(myItems, Itemstoselect);
        }

        protected virtual void OnZoneablesChanged(IEnumerable<IZoneable> oldZoneables, IEnumerable<IZoneable> newZoneables)
        {
            if (SelectionHolder == null)
                return;

            // The whole previous collection is handed over as the old items; a null old value
            // becomes an empty list.
            var myItems = oldZoneables != null ? new List<object>(oldZoneables) : new List<object>();

            var Itemstoselect = GetFullItemsToSelect();

            UpdateSelection(myItems, Itemstoselect);
        }

        /// <summary>
        /// Refuses while IsEnabledOnSelection is false, and defers straight to the base class when
        /// zone assignment is off. Only the first selected item of the holder is examined. If it is
        /// neither a zone nor a sub-zone, the method goes straight to the base call at the end.
        /// </summary>
        public override bool TrySetIsSelected(bool doSelect)
        {
            if (!IsEnabledOnSelection)
                return false;
            if (!AssignToZoneOnSelection)
                return base.TrySetIsSelected(doSelect);

            var selectionHolder = SelectionHolder;
            if (selectionHolder == null)
                return false;

            var item = selectionHolder.SelectedItems.FirstOrDefault();

            switch (item)
            {
                case IZone zone:
                    var validzonables = GetAllZoneables();

                    // Assignment mode requires at least one zoneable item and throws otherwise,
                    // rather than returning false.
                    if (validzonables.Count == 0)
                        throw new Exception("An IZoneable item is needed");

                    // On deselect, when every item is already in the zone, all of them are removed
                    // and the enabled flag is re-evaluated before the base deselect runs.
                    if (!doSelect && validzonables.All(g => zone.Zoned.Contains(g)))
                    {
                        foreach (var g in validzonables)
                            zone.Zoned.Remove(g);

                        evaluateIsEnabledOnSelection();
                        break;
                    }


                    var allEnabled = true;
                    foreach (var g in validzonables)
                    {
                        if (!zone.Zoned.Contains(g))
                            allEnabled = zone.Zoned.TryAdd(g) && allEnabled;
                    }
                    if (!allEnabled)
                        return false;

                    break;

                case ISubZone subzone:
                    // Same flow as the zone case, limited to the ISubZoneable items and the
                    // sub-zone's SubZoned list.
                    var subZoneables = GetAllZoneables().OfType<ISubZoneable>().ToList();

                    if (subZoneables.Count == 0)
                        throw new Exception("An ISubZoneable item is needed");

                    if (!doSelect && subZoneables.All(g => subzone.SubZoned.Contains(g)))
                    {
                        foreach (var g in subZoneables)
                            subzone.SubZoned.Remove(g);

                        evaluateIsEnabledOnSelection();

                        break;
                    }

                    var subAllEnabled = true;
                    foreach (var g in subZoneables)
                    {
                        if (!subzone.SubZoned.Contains(g))
                            subAllEnabled = subzone.SubZoned.TryAdd(g) && subAllEnabled;
                    }
                    if (!subAllEnabled)
                        return false;
                    break;
            }

            // Reached after a successful add, a full removal, or a selection that is neither zone
            // nor sub-zone; the base class then applies the actual selection change.
            return base.TrySetIsSelected(doSelect);
        }
        #endregion
    }
}
