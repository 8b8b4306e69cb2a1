/*
 * Edits a selection of multi-zone controls. Besides the inherited colour and size, it shows their
 * source-selection, mute and level-adjustment flags and their shared zone list, each with a
 * mismatch flag. EditItemsProperties fills m_selectedItems and lets the base class load colour and
 * size. It then seeds every value from the first control and compares the rest against it. Zone
 * edits arrive as SelectedZonesChanged events from ControlZonesPatchingPopup and are applied to
 * every selected control, but only while m_raiseChanges is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// Allows to modify the properties of the MultiZoneControl items
    /// </summary>
    public class MultiZoneControlEditor : BaseAppearanceControlEditor
    {
        #region fields

        private static MultiZoneControlEditor m_instance;
        /// <summary>
        /// This list is shared with the base class through getSelectedItems, so colour, size, flag
        /// and zone edits all act on the same controls. EditItemsProperties replaces its contents,
        /// never the list itself.
        /// </summary>
        private readonly List<MultiZoneControl> m_selectedItems;

        private bool? m_levelAdjustmentVisibile;
        private bool m_levelAdjustmentVisibileMismatch;
        private bool? m_muteVisibile;
        private bool m_muteVisibileMismatch;

        private bool m_selectedZonesMismatch;
        /// <summary>
        /// Holds the first selected control's zones; EditItemsProperties refills this same
        /// collection in place.
        /// </summary>
        private Caliburn.Micro.BindableCollection<IZone> m_selectedZones;
        private bool? m_sourceSelection;
        private bool m_sourceSelectionMismatch;

        #endregion fields

        #region Private Constructors

        private MultiZoneControlEditor()
        {
            // The popup is created once and stays subscribed for the editor's lifetime; its
            // selection changes drive the handler below.
            ControlZonesPatchingPopup = new ZonesAndSubZonesPatchingViewModel((ZnSzPatchingSelectionMode)5);
            ControlZonesPatchingPopup.SelectedZonesChanged += ControlZonesPatchingPopup_SelectedZonesChanged;
            m_selectedItems = new List<MultiZoneControl>();

            m_selectedZones = new Caliburn.Micro.BindableCollection<IZone>();
        }

        private void ControlZonesPatchingPopup_SelectedZonesChanged(object sender, SelectedZonesChangedEventArgs e)
        {
            // Returns while the editor is unloaded and while EditItemsProperties is syncing the
            // popup, so only changes made outside those periods reach the controls.
            if (!m_raiseChanges)
                return;
            // Each action is applied to every selected control: Select adds e.Item through
            // AddIfNotExist, Unselect removes it, and Clear empties each control's zones.
            // SelectedZones itself is not updated here, and any other action value throws.
            switch (e.Action)
            {
                case PatchingSelectionAction.Select:
                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        multiZoneControl.Zones.AddIfNotExist(e.Item);
                    }
                    break;
                case PatchingSelectionAction.Unselect:
                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        multiZoneControl.Zones.Remove(e.Item);
                    }
                    break;
                case PatchingSelectionAction.Clear:
                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        multiZoneControl.Zones.Clear();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static MultiZoneControlEditor Instance => m_instance ?? (m_instance = new MultiZoneControlEditor());
        #endregion Private Constructors
        #region Public Properties

        public ZonesAndSubZonesPatchingViewModel ControlZonesPatchingPopup { get; private set; }

        public Caliburn.Micro.BindableCollection<IZone> SelectedZones
        {
            get => m_selectedZones;
            set
            {
                // The check is by reference, so assigning a different collection with the same
                // zones still notifies and clears SelectedZonesMismatch.
                if (ReferenceEquals(m_selectedZones, value)) return;

                m_selectedZones = value;
                NotifyOfPropertyChange(() => SelectedZones);
                SelectedZonesMismatch = false;
            }
        }

        public bool SelectedZonesMismatch
        {
            get => m_selectedZonesMismatch;
            set
            {
                if (m_selectedZonesMismatch == value) return;
                m_selectedZonesMismatch = value;
                NotifyOfPropertyChange(() => SelectedZonesMismatch);
            }
        }
        /// <summary>
        /// Null means there is no common value; it is stored and notified but leaves the controls
        /// as they are. A non-null value is written to every selected control whether or not
        /// m_raiseChanges is set. The mismatch flag is not cleared here; only EditItemsProperties
        /// resets it. SourceSelection and LevelAdjustmentVisibile follow the same pattern.
        /// </summary>
        public bool? MuteVisibile
        {
            get => m_muteVisibile;
            set
            {
                if (m_muteVisibile == value) return;

                m_muteVisibile = value;
                if (value != null)
                {
                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        multiZoneControl.MuteVisibile = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => MuteVisibile);
            }
        }

        public bool MuteVisibileMismatch
        {
            get => m_muteVisibileMismatch;
            set
            {
                if (m_muteVisibileMismatch == value) return;
                m_muteVisibileMismatch = value;
                NotifyOfPropertyChange(() => MuteVisibileMismatch);
            }
        }

        public bool? SourceSelection
        {
            get => m_sourceSelection;
            set
            {
                if (m_sourceSelection == value) return;

                m_sourceSelection = value;
                if (value != null)
                {
                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        multiZoneControl.SourceSelection = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => SourceSelection);
            }
        }
        public bool SourceSelectionMismatch
        {
            get => m_sourceSelectionMismatch;
            set
            {
                if (m_sourceSelectionMismatch == value) return;
                m_sourceSelectionMismatch = value;
                NotifyOfPropertyChange(() => SourceSelectionMismatch);
            }
        }

        public bool? LevelAdjustmentVisibile
        {
            get => m_levelAdjustmentVisibile;
            set
            {
                if (m_levelAdjustmentVisibile == value) return;

                m_levelAdjustmentVisibile = value;
                if (value != null)
                {
                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        multiZoneControl.LevelAdjustmentVisibile = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => LevelAdjustmentVisibile);
            }
        }
        public bool LevelAdjustmentVisibileMismatch
        {
            get => m_levelAdjustmentVisibileMismatch;
            set
            {
                if (m_levelAdjustmentVisibileMismatch == value) return;
                m_levelAdjustmentVisibileMismatch = value;
                NotifyOfPropertyChange(() => LevelAdjustmentVisibileMismatch);
            }
        }

        #endregion Public Properties

        public override void EditItemsProperties(IEnumerable items)
        {
            // The list is emptied first, so a null selection leaves the setters nothing to write
            // to, while the displayed values stay as they were.
            m_selectedItems.Clear();
            if (items != null)
            {
                // The popup is cleared before any zones are loaded; if the selected controls
                // disagree on zones, it stays cleared.
                ControlZonesPatchingPopup.ClearSelected();
                var controls = items.OfType<MultiZoneControl>().ToList();
                m_selectedItems.AddRange(controls);

                // Passing the filtered list means the base class computes colour and size from
                // multi-zone controls only.
                base.EditItemsProperties(controls);
                if (m_selectedItems.Count != 0)
                {
                    SourceSelectionMismatch = false;
                    LevelAdjustmentVisibileMismatch = false;
                    MuteVisibileMismatch = false;
                    SelectedZonesMismatch = false;
                    // SelectedColorMismatch is left as computed by the base call.

                    m_sourceSelection = m_selectedItems[0].SourceSelection;
                    m_levelAdjustmentVisibile = m_selectedItems[0].LevelAdjustmentVisibile;
                    m_muteVisibile = m_selectedItems[0].MuteVisibile;
                    NotifyOfPropertyChange(() => SourceSelection);
                    NotifyOfPropertyChange(() => LevelAdjustmentVisibile);
                    NotifyOfPropertyChange(() => MuteVisibile);
                    m_selectedZones.Clear();
                    // SelectedZones is refilled in place rather than replaced, so anything bound
                    // to it sees the new zones through the collection's own change notifications.
                    m_selectedZones.AddRange(m_selectedItems[0].Zones.ToList());

                    foreach (var multiZoneControl in m_selectedItems)
                    {
                        SourceSelectionMismatch |= m_sourceSelection != multiZoneControl.SourceSelection;
                        LevelAdjustmentVisibileMismatch |= m_levelAdjustmentVisibile != multiZoneControl.LevelAdjustmentVisibile;
                        MuteVisibileMismatch |= m_muteVisibile != multiZoneControl.MuteVisibile;
                        // Zones are compared as sets, so order and duplicates do not matter. {A,
                        // B} against {B, A} gives no mismatch, while {A, B} against {A} sets the
                        // flag.
                        SelectedZonesMismatch |= !new HashSet<IZone>(m_selectedZones).SetEquals(multiZoneControl.Zones);
                    }

                    // m_raiseChanges is switched off around TrySelect, so any SelectedZonesChanged
                    // the popup raises while taking the loaded zones returns early in the handler.
                    // Without this, those events would be written back to the controls. The saved
                    // value is restored afterwards.
                    var raiseChanges = m_raiseChanges;
                    m_raiseChanges = false;
                    // TrySelect runs only when every control has the same zones. If it returns
                    // false, SelectedZones is emptied while the controls keep their zones.
                    if (!SelectedZonesMismatch
                        && !ControlZonesPatchingPopup.TrySelect(m_selectedZones))
                    {
                        m_selectedZones.Clear();
                    }
                    m_raiseChanges = raiseChanges;
                }
            }
        }

        #region overrides of BaseAppearanceControlEditor

        /// <inheritdoc />
        protected override IEnumerable<BaseAppearanceControl> getSelectedItems()
        {
            // Hands the base class the same list that the zone and flag setters use.
            return m_selectedItems;
        }

        #endregion
    }
}
