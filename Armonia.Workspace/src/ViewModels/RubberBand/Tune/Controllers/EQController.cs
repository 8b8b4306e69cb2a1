/*
 * Tracks which equalizers are selected in the workspace, whether they may be edited and whether
 * their processing differs, and opens an editor for them. While active, the controller listens to
 * the parent state's SelectedItemsChanged event. OnActivate subscribes and refreshes from the
 * parent's selection; OnDeactivate unsubscribes and clears the state by refreshing with a null
 * selection. updateSelectedItems sets SelectedItems, SelectedEQItem, CanEdit and IsMismatch in
 * that order, and each property raises a notification only when its value changes. EditEqualizers
 * opens the single editor for one equalizer, or a multi-edit view for several after a mismatch
 * prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Armonia.Workspace;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Tune;
using Armonia.Workspace.ViewModels.RubberBand.Common;
using Armonia.Workspace.ViewModels.RubberBand.Tune.EqSub;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Utils;
using IEqualizer = DalroVio.Audio.Common.Equalizers.Interfaces.IEqualizer;

namespace Armonia.Workspace.ViewModels.RubberBand.Tune.Controllers;

public class EQController : ActivablePropertyChangedBase
{
    private readonly BaseWorkspaceState m_parent;
    private bool m_canEdit;
    private bool m_isMismatch;
    private IEqualizer m_selectedEQItem;
    private List<IEqualizer> m_selectedItems = new List<IEqualizer>();

    public bool CanEdit
    {
        get { return m_canEdit;}
        private set
        {
            if (m_canEdit == value)
                return;
            m_canEdit = value;
            NotifyOfPropertyChange(() => CanEdit);
        }
    }

    public bool IsMismatch
    {
        get { return m_isMismatch; }
        private set
        {
            if (m_isMismatch == value)
                return;
            m_isMismatch = value;
            NotifyOfPropertyChange(() => IsMismatch);
        }
    }

    public IEqualizer SelectedEQItem
    {
        get { return m_selectedEQItem; }
        private set
        {
            if (m_selectedEQItem == value)
                return;
            m_selectedEQItem = value;
            NotifyOfPropertyChange(() => SelectedEQItem);
        }
    }

    public List<IEqualizer> SelectedItems
    {
        get { return m_selectedItems; }
        private set
        {
            if (m_selectedItems == value)
                return;
            m_selectedItems = value;
            NotifyOfPropertyChange(() => SelectedItems);
        }
    }

    public EQController(BaseWorkspaceState parent)
    {
        m_parent = parent;
    }

    private void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        updateSelectedItems(m_selectedItems, m_parent.SelectedItems);
    }

    /// <summary>
    /// Compares each equalizer with the ones still left in a copy and removes it once checked, e.g.
    /// [A,B,C] gives A against A,B,C, then B against B,C, then C against C. Returns true at the
    /// first difference and false for an empty list. If a comparison throws
    /// NotImplementedException, the selection is cleared, editing is disabled and false is
    /// returned. When called from updateSelectedItems, SelectedItems is the same list as eqs.
    /// </summary>
    private bool isMismatch(List<IEqualizer> eqs)
    {
        try
        {
            var collection = eqs.ToList();
            foreach (var e in eqs)
            {
                foreach (var other in collection)
                    if (!e.IsProcessingEqual(other, false))
                        return true;
                collection.Remove(e);
            }
        }
        catch (NotImplementedException)
        {
            SelectedItems.Clear();
            IsMismatch = false;
            CanEdit = false;
        }
        
        return false;
    }

    private void subscribeToSelectionChanges()
    {
        m_parent.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
    }

    private void unsubscribeToSelectionChanges()
    {
        m_parent.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
    }

    /// <summary>
    /// oldSelected is not read. A null itemsToSelect gives an empty list, which leaves CanEdit and
    /// IsMismatch false and SelectedEQItem null.
    /// </summary>
    private void updateSelectedItems(IList oldSelected, IList<object> itemsToSelect)
    {
        var eqs = itemsToSelect?.OfType<IEqualizer>().ToList() ?? new List<IEqualizer>();
        SelectedItems = eqs;
        SelectedEQItem = eqs.FirstOrDefault();
        // Needs a non-empty selection; the first kind present among user, source, zone and group
        // equalizers, checked in that order, picks the AllOfType check applied to the whole list.
        // If none of the four kinds is present, any non-empty selection is editable.
        CanEdit = eqs.Count > 0
                  && (eqs.OfType<IUserEq>().Any() ? eqs.AllOfType<IUserEq>() : //User eq can edit even when changes are not allowed in deployment
                      eqs.OfType<ISourceEqualizer>().Any() ? eqs.AllOfType<ISourceEqualizer>() :
                      eqs.OfType<IZoneEqualizer>().Any() ? eqs.AllOfType<IZoneEqualizer>() :
                      eqs.OfType<IGroupEqualizer>().Any() ? eqs.AllOfType<IGroupEqualizer>() :
                      true);
        // Set last because isMismatch may clear SelectedItems and reset CanEdit when comparison is
        // not implemented.
        IsMismatch = isMismatch(eqs);
    }

    protected override void OnActivate()
    {
        subscribeToSelectionChanges();
        // Refresh right away so a selection made before activation is picked up.
        updateSelectedItems(m_selectedItems, m_parent.SelectedItems);
        base.OnActivate();
    }

    protected override void OnDeactivate(bool close)
    {
        unsubscribeToSelectionChanges();
        // Null empties SelectedItems and resets the flags, so an inactive controller exposes no
        // stale selection.
        updateSelectedItems(m_selectedItems, null);
        base.OnDeactivate(close);
    }

    public void EditEqualizers()
    {
        if (!CanEdit)
            return;
        // Reads the parent's current selection rather than the cached SelectedItems.
        var eqs = m_parent.SelectedItems.OfType<IEqualizer>().ToList();
        if (eqs.Count == 0)
            return;
        if (eqs.Count == 1)
        {
            m_parent.CurrentWorkspace.ShowEqualizer.Execute(eqs[0]);
        }
        else
        {
            // The prompt appears only when processing differs; if it reports Canceled, the
            // workspace is left unchanged.
            if (isMismatch(eqs))
            {
                var vm = new EqMissmatchMessageBox(eqs);
                IoC.Get<IWindowManagerEx>().ShowViewFromViewModel(null, vm);
                if (vm.Canceled)
                    return;
            }
            m_parent.CurrentWorkspace.ActiveViewModel = new EqualizerMultiEditViewModel(eqs);
        }
    }
}
