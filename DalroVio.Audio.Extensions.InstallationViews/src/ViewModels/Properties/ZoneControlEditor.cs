/*
 * Edits the display properties shared by one or more selected ZoneControl items: text label,
 * source, gain and mute visibility, zone, background colour, orientation and size.
 * EditItemsProperties loads a new selection, takes each value from the first item and raises a
 * mismatch flag wherever another item differs. Later writes to a property setter go to every
 * selected item and clear that property's mismatch flag. Zone choices arrive from the patching
 * popup's SelectedZonesChanged event and are pushed to the items. Colour writes reach the items
 * only between calls to Loaded and Unloaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using System.Linq;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// Each editable value is a backing field, often nullable, with a matching mismatch flag; null
    /// stands for no single value to show.
    /// </summary>
    public class ZoneControlEditor : BaseProprtiesEditor
    {
        /// <summary>
        /// Backing field for the shared instance; the constructor is private, so Instance is the
        /// only way to get one.
        /// </summary>
        private static ZoneControlEditor m_instance;
        /// <summary>
        /// The items being edited; its contents are replaced on each EditItemsProperties call, and
        /// every setter writes through to them.
        /// </summary>
        private readonly List<ZoneControl> m_selectedItems;
        private bool m_isDropDownOpen;
        private bool? m_levelAdjustmentActive;
        private bool m_levelAdjustmentActiveMismatch;
        private bool? m_muteActive;
        private bool m_muteActiveMismatch;
        private Color m_selectedColor;
        private bool m_selectedColorMismatch;
        private Orientation? m_selectedOrientation;
        private bool m_selectedOrientationMismatch;
        private UIControlSize? m_selectedSize;
        private bool m_selectedSizeMismatch;
        private Orientation? m_selectedViewportOrientation;
        private IZone m_selectedZone;
        private bool m_selectedZoneMismatch;
        private bool? m_sourceSelectionActive;
        private bool m_sourceSelectionActiveMismatch;
        private bool? m_textLabelActive;
        private bool m_textLabelActiveMismatch;
        /// <summary>
        /// Set only by Loaded and cleared by Unloaded; it decides whether SelectedColor writes
        /// reach the items.
        /// </summary>
        private bool m_raiseChanges;

        /// <summary>
        /// Created on first access; every caller then shares the same editor and therefore the same
        /// selection.
        /// </summary>
        public static ZoneControlEditor Instance { get { return m_instance ?? (m_instance = new ZoneControlEditor()); } }

        public Orientation? SelectedViewportOrientation
        {
            get { return m_selectedViewportOrientation; }
            set
            {
                if (m_selectedViewportOrientation == value) return;
                m_selectedViewportOrientation = value;
                NotifyOfPropertyChange(() => SelectedViewportOrientation);
            }
        }

        /// <summary>
        /// Offers only leaf zones for selection; its SelectedZonesChanged event is the route by
        /// which a picked zone reaches SelectedZone.
        /// </summary>
        public ZonesAndSubZonesPatchingViewModel ControlZonesPatchingPopup { get; }

        /// <summary>
        /// Setting null updates the editor and clears the mismatch flag but leaves every item's
        /// TextLabelVisible as it was; a non-null value is written to all selected items.
        /// </summary>
        public bool? TextLabelActive
        {
            get { return m_textLabelActive; }
            set
            {
                if (m_textLabelActive == value) return;
                m_textLabelActive = value;
                if (value != null)
                {
                    foreach (var item in m_selectedItems)
                    {
                        item.TextLabelVisible = value.Value;
                    }
                }
                NotifyOfPropertyChange(() => TextLabelActive);
                TextLabelActiveMismatch = false;
            }
        }

        /// <summary>
        /// Unlike the nullable setters, null is also written to the items, so clearing the zone
        /// unassigns it on every selected control; the equality test compares references.
        /// </summary>
        public IZone SelectedZone
        {
            get { return m_selectedZone; }
            set
            {
                if (m_selectedZone == value) return;
                m_selectedZone = value;
                foreach (var item in m_selectedItems)
                {
                    item.Zone = value;
                }
                NotifyOfPropertyChange(() => SelectedZone);
                SelectedZoneMismatch = false;
            }
        }

        /// <summary>
        /// A null orientation is kept only in the editor; EditItemsProperties uses null to show
        /// that the selection holds mixed orientations.
        /// </summary>
        public Orientation? SelectedOrientation
        {
            get { return m_selectedOrientation; }
            set
            {
                if (m_selectedOrientation == value) return;
                m_selectedOrientation = value;
                if (value != null)
                {
                    foreach (ZoneControl item in m_selectedItems)
                    {
                        item.Orientation = value.Value;
                    }
                }
                NotifyOfPropertyChange(() => SelectedOrientation);
                SelectedOrientationMismatch = false;
            }
        }

        public UIControlSize? SelectedSize
        {
            get { return m_selectedSize; }
            set
            {
                if (m_selectedSize == value) return;
                m_selectedSize = value;
                if (value != null)
                {
                    foreach (ZoneControl item in m_selectedItems)
                    {
                        item.Size = value.Value;
                    }
                }
                NotifyOfPropertyChange(() => SelectedSize);
                SelectedSizeMismatch = false;
            }
        }

        /// <summary>
        /// Colour is not nullable, so a mixed selection keeps the first item's colour and shows
        /// only SelectedColorMismatch; while m_raiseChanges is false a new colour changes the
        /// editor alone, not the items.
        /// </summary>
        public Color SelectedColor
        {
            get { return m_selectedColor; }
            set
            {
                if (Equals(m_selectedColor, value)) return;
                m_selectedColor = value;
                if (m_raiseChanges)
                {
                    foreach (ZoneControl item in m_selectedItems)
                    {
                        item.Background = value;
                    }
                }
                NotifyOfPropertyChange(() => SelectedColor);
                SelectedColorMismatch = false;
            }
        }

        /// <summary>
        /// Hooks the popup's event before any selection exists; the item list starts empty, so
        /// early setter calls touch no controls.
        /// </summary>
        private ZoneControlEditor()
        {
            ControlZonesPatchingPopup = new ZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode.SelectOnlyLeafs);
            ControlZonesPatchingPopup.SelectedZonesChanged += ControlZonesPatchingPopup_SelectedZonesChanged;
            m_selectedItems = new List<ZoneControl>();
        }

        public bool? LevelAdjustmentActive
        {
            get { return m_levelAdjustmentActive; }
            set
            {
                if (m_levelAdjustmentActive == value) return;
                m_levelAdjustmentActive = value;
                if (value != null)
                {
                    foreach (var item in m_selectedItems)
                    {
                        item.GainVisible = value.Value;
                    }
                }
                NotifyOfPropertyChange(() => LevelAdjustmentActive);
                LevelAdjustmentActiveMismatch = false;
            }
        }
        public bool? SourceSelectionActive
        {
            get { return m_sourceSelectionActive; }
            set
            {
                if (m_sourceSelectionActive == value) return;
                m_sourceSelectionActive = value;
                if (value != null)
                {
                    foreach (var item in m_selectedItems)
                    {
                        item.SourceVisible = value.Value;
                    }
                }
                NotifyOfPropertyChange(() => SourceSelectionActive);
                SourceSelectionActiveMismatch = false;
            }
        }


        /// <summary>
        /// Closed by the zone handler after each pick, so the popup shuts once a zone is chosen.
        /// </summary>
        public bool IsDropDownOpen
        {
            get { return m_isDropDownOpen; }
            set
            {
                if (m_isDropDownOpen == value) return;
                m_isDropDownOpen = value;
                NotifyOfPropertyChange(() => IsDropDownOpen);
            }
        }
        public bool? MuteActive
        {
            get { return m_muteActive; }
            set
            {
                if (m_muteActive == value) return;
                m_muteActive = value;
                if (value != null)
                {
                    foreach (var item in m_selectedItems)
                    {
                        item.MuteVisible = value.Value;
                    }
                }
                NotifyOfPropertyChange(() => MuteActive);
                MuteActiveMismatch = false;
            }
        }

        /// <summary>
        /// The mismatch flags below only store and announce state; the value setters clear them,
        /// and EditItemsProperties sets them.
        /// </summary>
        public bool TextLabelActiveMismatch
        {
            get { return m_textLabelActiveMismatch; }
            set
            {
                if (m_textLabelActiveMismatch == value) return;
                m_textLabelActiveMismatch = value;
                NotifyOfPropertyChange(() => TextLabelActiveMismatch);
            }
        }
        public bool SourceSelectionActiveMismatch
        {
            get { return m_sourceSelectionActiveMismatch; }
            set
            {
                if (m_sourceSelectionActiveMismatch == value) return;
                m_sourceSelectionActiveMismatch = value;
                NotifyOfPropertyChange(() => SourceSelectionActiveMismatch);
            }
        }
        public bool LevelAdjustmentActiveMismatch
        {
            get { return m_levelAdjustmentActiveMismatch; }
            set
            {
                if (m_levelAdjustmentActiveMismatch == value) return;
                m_levelAdjustmentActiveMismatch = value;
                NotifyOfPropertyChange(() => LevelAdjustmentActiveMismatch);
            }
        }
        public bool MuteActiveMismatch
        {
            get { return m_muteActiveMismatch; }
            set
            {
                if (m_muteActiveMismatch == value) return;
                m_muteActiveMismatch = value;
                NotifyOfPropertyChange(() => MuteActiveMismatch);
            }
        }
        public bool SelectedZoneMismatch
        {
            get { return m_selectedZoneMismatch; }
            set
            {
                if (m_selectedZoneMismatch == value) return;
                m_selectedZoneMismatch = value;
                NotifyOfPropertyChange(() => SelectedZoneMismatch);
            }
        }

        public bool SelectedColorMismatch
        {
            get { return m_selectedColorMismatch; }
            set
            {
                if (m_selectedColorMismatch == value) return;
                m_selectedColorMismatch = value;
                NotifyOfPropertyChange(() => SelectedColorMismatch);
            }
        }

        public bool SelectedOrientationMismatch
        {
            get { return m_selectedOrientationMismatch; }
            set
            {
                if (m_selectedOrientationMismatch == value) return;
                m_selectedOrientationMismatch = value;
                NotifyOfPropertyChange(() => SelectedOrientationMismatch);
            }
        }

        public bool SelectedSizeMismatch
        {
            get { return m_selectedSizeMismatch; }
            set
            {
                if (m_selectedSizeMismatch == value) return;
                m_selectedSizeMismatch = value;
                NotifyOfPropertyChange(() => SelectedSizeMismatch);
            }
        }

        /// <summary>
        /// Runs when the popup's selection changes, whether by the user or by TrySelect inside
        /// EditItemsProperties.
        /// </summary>
        void ControlZonesPatchingPopup_SelectedZonesChanged(object sender, SelectedZonesChangedEventArgs e)
        {
            // Only an added, non-null zone is kept; a removal, or an add without an item, clears
            // the zone to null.
            if (e.Item != null && e.Action == PatchingSelectionAction.Add)
            {
                SelectedZone = e.Item;
            }
            else
            {
                SelectedZone = null;
            }

            //update control's if click leaf-zone's
            foreach (var item in m_selectedItems)
            {
                item.Zone = SelectedZone;
            }

            IsDropDownOpen = false;
        }

        /// <summary>
        /// Values are read into the backing fields directly rather than through the setters, so
        /// loading a selection never writes back to the items.
        /// </summary>
        public override void EditItemsProperties(System.Collections.IEnumerable items)
        {
            // Cleared before the null check, so passing null leaves the editor with no items for
            // later setter writes.
            m_selectedItems.Clear();
            if (items == null) return;
            // Resets the popup before TrySelect may select the zone shared by the new selection.
            ControlZonesPatchingPopup.ClearSelected();
            m_selectedItems.AddRange(items.OfType<ZoneControl>());
            // With no ZoneControl in the input, the previous values and flags stay as they were.
            if (m_selectedItems.Count == 0) return;
            //reset mismatch
            TextLabelActiveMismatch = false;
            SourceSelectionActiveMismatch = false;
            LevelAdjustmentActiveMismatch = false;
            MuteActiveMismatch = false;
            SelectedZoneMismatch = false;
            SelectedColorMismatch = false;
            SelectedOrientationMismatch = false;
            SelectedSizeMismatch = false;
            //query first selected item
            m_textLabelActive = m_selectedItems[0].TextLabelVisible;
            m_sourceSelectionActive = m_selectedItems[0].SourceVisible;
            m_levelAdjustmentActive = m_selectedItems[0].GainVisible;
            m_muteActive = m_selectedItems[0].MuteVisible;
            m_selectedZone = m_selectedItems[0].Zone;
            m_selectedColor = m_selectedItems[0].Background;
            m_selectedOrientation = m_selectedItems[0].Orientation;
            m_selectedSize = m_selectedItems[0].Size;
            //detect possible mismatch from rest
            foreach (var item in m_selectedItems)
            {
                TextLabelActiveMismatch |= m_textLabelActive != item.TextLabelVisible;
                SourceSelectionActiveMismatch |= m_sourceSelectionActive != item.SourceVisible;
                LevelAdjustmentActiveMismatch |= m_levelAdjustmentActive != item.GainVisible;
                MuteActiveMismatch |= m_muteActive != item.MuteVisible;
                SelectedZoneMismatch |= m_selectedZone != item.Zone;
                SelectedColorMismatch |= m_selectedColor != item.Background;
                SelectedOrientationMismatch |= m_selectedOrientation != item.Orientation;
                SelectedSizeMismatch |= m_selectedSize != item.Size;
            }
            //calculate zone patching selection
            if (!SelectedZoneMismatch)
            {
                //search if picked zone is not in patchable list - may be occurred if we switch zones toolcategories
                if (!ControlZonesPatchingPopup.TrySelect(m_selectedZone))
                {
                    // The shared zone is not offered by the popup, so the editor shows no zone;
                    // the field is cleared directly, so the items keep their zone.
                    m_selectedZone = null;
                }
            }
            // Announced after the lookup so bindings see the zone only once it has been checked
            // against the popup.
            NotifyOfPropertyChange("SelectedZone");
            //reset orientation&size if mismatch
            if (SelectedOrientationMismatch)
            {
                m_selectedOrientation = null;
            }
            if (SelectedSizeMismatch)
            {
                m_selectedSize = null;
            }
            // Raised after the mismatch handling because the fields were set without their
            // setters, which would otherwise announce the change.
            NotifyOfPropertyChange(() => TextLabelActive);
            NotifyOfPropertyChange(() => SourceSelectionActive);
            NotifyOfPropertyChange(() => LevelAdjustmentActive);
            NotifyOfPropertyChange(() => MuteActive);
            NotifyOfPropertyChange(() => SelectedColor);
            NotifyOfPropertyChange(() => SelectedOrientation);
            NotifyOfPropertyChange(() => SelectedSize);
        }

        /// <summary>
        /// Routes through the setter, so every selected item changes and the orientation mismatch
        /// clears.
        /// </summary>
        public void SetOrientationVertical()
        {
            SelectedOrientation = Orientation.Vertical;
        }
        public void SetOrientationHorizontal()
        {
            SelectedOrientation = Orientation.Horizontal;
        }

        /// <summary>
        /// Like the orientation helpers, these apply one size to the whole selection and clear the
        /// size mismatch.
        /// </summary>
        public void SetSizeSmall()
        {
            SelectedSize = UIControlSize.Small;
        }
        public void SetSizeLarge()
        {
            SelectedSize = UIControlSize.Large;
        }

        /// <summary>
        /// Lets colour changes reach the items; until this is called, SelectedColor updates only
        /// the editor.
        /// </summary>
        public void Loaded()
        {
            m_raiseChanges = true;
        }

        /// <summary>
        /// Stops colour writes to the items; the other properties still write through.
        /// </summary>
        public void Unloaded()
        {
            m_raiseChanges = false;
        }
    }
}
