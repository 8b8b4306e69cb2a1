using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using DalroVio.Audio.Common;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    ///     Edit several properties of selected <see cref="SubZoneControl" />(s).
    /// </summary>
    public class SubZoneControlEditor : BaseProprtiesEditor
    {
        /// <summary>
        /// Created lazily on first access without locking, so it must only be touched from the UI
        /// thread; every caller shares the same selection state.
        /// </summary>
        private static SubZoneControlEditor m_instance;

        /// <summary>
        ///     Get the singleton of <see cref="SubZoneControlEditor" />.
        /// </summary>
        public static SubZoneControlEditor Instance
        {
            get { return m_instance ?? (m_instance = new SubZoneControlEditor()); }
        }

        /// <summary>
        /// The controls currently being edited. The list instance is never replaced, only cleared
        /// and refilled on each new selection.
        /// </summary>
        private readonly List<SubZoneControl> m_selectedItems;

        private bool m_isDropDownOpen;

        private bool? m_levelAdjustmentActive;
        private bool m_levelAdjustmentActiveMismatch;

        /// <summary>
        /// Set by Loaded and cleared by Unloaded. While false, SelectedColor only updates the
        /// editor and leaves the controls' backgrounds unchanged.
        /// </summary>
        private bool m_raiseChanges;

        private Color m_selectedColor;

        private bool m_selectedColorMismatch;

        private Orientation? m_selectedOrientation;

        private bool m_selectedOrientationMismatch;

        private UIControlSize? m_selectedSize;

        private bool m_selectedSizeMismatch;

        private ISubZone m_selectedSubZone;

        private bool m_selectedSubZoneMismatch;

        private Orientation? m_selectedViewportOrientation;

        private bool? m_textLabelActive;

        private bool m_textLabelActiveMismatch;

        /// <summary>
        ///     Gets or sets the selected viewport orientation.
        /// </summary>
        /// <value>
        ///     The selected viewport orientation.
        /// </value>
        public Orientation? SelectedViewportOrientation
        {
            get { return m_selectedViewportOrientation; }
            set
            {
                if (m_selectedViewportOrientation == value)
                {
                    return;
                }

                m_selectedViewportOrientation = value;
                NotifyOfPropertyChange(() => SelectedViewportOrientation);
            }
        }

        /// <summary>
        ///     Gets the view model for selection patching.
        /// </summary>
        /// <value>
        ///     The control sub zones patching popup.
        /// </value>
        public ZonesAndSubZonesPatchingViewModel ControlSubZonesPatchingPopup { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether [text label active].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [text label active]; otherwise, <c>false</c>.
        /// </value>
        public bool? TextLabelActive
        {
            get { return m_textLabelActive; }
            set
            {
                if (m_textLabelActive == value)
                {
                    return;
                }

                m_textLabelActive = value;

                // A null value marks a mixed selection and is never pushed to the controls, so
                // they keep their own label visibility.
                if (value != null)
                {
                    foreach (var subZControl in m_selectedItems)
                    {
                        subZControl.TextLabelVisible = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => TextLabelActive);
                // Any explicit value applies to every selected control, so the selection no longer
                // differs.
                TextLabelActiveMismatch = false;
            }
        }

        /// <summary>
        ///     Gets or sets the selected sub zone.
        /// </summary>
        /// <value>
        ///     The selected sub zone.
        /// </value>
        public ISubZone SelectedSubZone
        {
            get { return m_selectedSubZone; }
            set
            {
                if (m_selectedSubZone == value)
                {
                    return;
                }

                m_selectedSubZone = value;

                // Unlike the other setters, null is applied too: it clears the linked sub-zone on
                // every selected control.
                foreach (var subzControl in m_selectedItems)
                {
                    subzControl.SetSubZone(value);
                }

                NotifyOfPropertyChange(() => SelectedSubZone);
                SelectedSubZoneMismatch = false;
            }
        }

        /// <summary>
        ///     Gets or sets the selected orientation.
        /// </summary>
        /// <value>
        ///     The selected orientation.
        /// </value>
        public Orientation? SelectedOrientation
        {
            get { return m_selectedOrientation; }
            set
            {
                if (m_selectedOrientation == value)
                {
                    return;
                }

                m_selectedOrientation = value;

                if (value != null)
                {
                    foreach (var subZControl in m_selectedItems)
                    {
                        subZControl.Orientation = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => SelectedOrientation);
                SelectedOrientationMismatch = false;
            }
        }

        /// <summary>
        ///     Gets or sets the size of the selected.
        /// </summary>
        /// <value>
        ///     The size of the selected.
        /// </value>
        public UIControlSize? SelectedSize
        {
            get { return m_selectedSize; }
            set
            {
                if (m_selectedSize == value)
                {
                    return;
                }

                m_selectedSize = value;

                if (value != null)
                {
                    foreach (var subZControl in m_selectedItems)
                    {
                        subZControl.Size = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => SelectedSize);
                SelectedSizeMismatch = false;
            }
        }

        /// <summary>
        ///     Gets or sets the color of the selected.
        /// </summary>
        /// <value>
        ///     The color of the selected.
        /// </value>
        public Color SelectedColor
        {
            get { return m_selectedColor; }
            set
            {
                // Equals compares the colour by value, so reassigning an identical colour neither
                // repaints the controls nor raises a notification.
                if (Equals(m_selectedColor, value))
                {
                    return;
                }

                m_selectedColor = value;

                // The editor value and the mismatch flag still update while unloaded; only the
                // write to the controls is skipped.
                if (m_raiseChanges)
                {
                    foreach (var subzControl in m_selectedItems)
                    {
                        subzControl.Background = value;
                    }
                }

                NotifyOfPropertyChange(() => SelectedColor);
                SelectedColorMismatch = false;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [level adjustment active].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [level adjustment active]; otherwise, <c>false</c>.
        /// </value>
        public bool? LevelAdjustmentActive
        {
            get { return m_levelAdjustmentActive; }
            set
            {
                if (m_levelAdjustmentActive == value)
                {
                    return;
                }

                m_levelAdjustmentActive = value;

                if (value != null)
                {
                    foreach (var subZControl in m_selectedItems)
                    {
                        subZControl.GainVisible = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => LevelAdjustmentActive);
                LevelAdjustmentActiveMismatch = false;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [drop down open].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [drop down open]; otherwise, <c>false</c>.
        /// </value>
        public bool IsDropDownOpen
        {
            get { return m_isDropDownOpen; }
            set
            {
                if (m_isDropDownOpen == value)
                {
                    return;
                }

                m_isDropDownOpen = value;
                NotifyOfPropertyChange(() => IsDropDownOpen);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [text lebel active mismatch].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [text lebel active mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool TextLabelActiveMismatch
        {
            get { return m_textLabelActiveMismatch; }
            set
            {
                if (m_textLabelActiveMismatch == value)
                {
                    return;
                }

                m_textLabelActiveMismatch = value;
                NotifyOfPropertyChange(() => TextLabelActiveMismatch);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [level adjustment active mismatch].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [level adjustment active mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool LevelAdjustmentActiveMismatch
        {
            get { return m_levelAdjustmentActiveMismatch; }
            set
            {
                if (m_levelAdjustmentActiveMismatch == value)
                {
                    return;
                }

                m_levelAdjustmentActiveMismatch = value;
                NotifyOfPropertyChange(() => LevelAdjustmentActiveMismatch);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [selected sub zone mismatch].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [selected sub zone mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectedSubZoneMismatch
        {
            get { return m_selectedSubZoneMismatch; }
            set
            {
                if (m_selectedSubZoneMismatch == value)
                {
                    return;
                }

                m_selectedSubZoneMismatch = value;
                NotifyOfPropertyChange(() => SelectedSubZoneMismatch);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [selected color mismatch].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [selected color mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectedColorMismatch
        {
            get { return m_selectedColorMismatch; }
            set
            {
                if (m_selectedColorMismatch == value)
                {
                    return;
                }

                m_selectedColorMismatch = value;
                NotifyOfPropertyChange(() => SelectedColorMismatch);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [selected orientation mismatch].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [selected orientation mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectedOrientationMismatch
        {
            get { return m_selectedOrientationMismatch; }
            set
            {
                if (m_selectedOrientationMismatch == value)
                {
                    return;
                }

                m_selectedOrientationMismatch = value;
                NotifyOfPropertyChange(() => SelectedOrientationMismatch);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [selected size mismatch].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [selected size mismatch]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectedSizeMismatch
        {
            get { return m_selectedSizeMismatch; }
            set
            {
                if (m_selectedSizeMismatch == value)
                {
                    return;
                }

                m_selectedSizeMismatch = value;
                NotifyOfPropertyChange(() => SelectedSizeMismatch);
            }
        }

        private SubZoneControlEditor()
        {
            ControlSubZonesPatchingPopup = new ZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode.Single);
            ControlSubZonesPatchingPopup.SelectedSubZonesChanged +=
                ControlSubZonesPatchingPopup_SelectedSubZonesChanged;
            m_selectedItems = new List<SubZoneControl>();
        }

        private void ControlSubZonesPatchingPopup_SelectedSubZonesChanged(object sender,
            SelectedSubZonesChangedEventArgs e)
        {
            // Only a Toggle action that carries an item selects it; any other action, or a null
            // item, unlinks the sub-zone.
            SelectedSubZone = e.Item != null && e.Action == PatchingSelectionAction.Toggle ? e.Item : null;

            // Applied again here because the setter above returns early when the sub-zone is
            // unchanged, and the controls still have to be brought in line.
            foreach (var subzControl in m_selectedItems)
            {
                subzControl.SetSubZone(SelectedSubZone);
            }

            // Closes the patching drop-down once a choice has been made.
            IsDropDownOpen = false;
        }

        /// <summary>
        ///     Edits the items properties.
        /// </summary>
        /// <param name="items">The items.</param>
        public override void EditItemsProperties(IEnumerable items)
        {
            // Cleared before the null check, so a null selection leaves the editor with nothing to
            // write to and the setters become no-ops.
            m_selectedItems.Clear();

            if (items == null)
            {
                return;
            }

            // Clears the popup's previous choice before the new selection's sub-zone is possibly
            // selected in it below.
            ControlSubZonesPatchingPopup.ClearSelected();
            m_selectedItems.AddRange(items.OfType<SubZoneControl>());

            // With no sub-zone controls in the selection, the fields and mismatch flags keep their
            // previous values.
            if (m_selectedItems.Count == 0)
            {
                return;
            }

            // Reset first, because the loop below only ever ORs true into these flags.
            TextLabelActiveMismatch = false;
            LevelAdjustmentActiveMismatch = false;
            SelectedSubZoneMismatch = false;
            SelectedColorMismatch = false;
            SelectedOrientationMismatch = false;
            SelectedSizeMismatch = false;

            // The backing fields are written directly, not through the setters, so that reading
            // the selection does not write these values back onto every control.
            m_textLabelActive = m_selectedItems[0].TextLabelVisible;
            m_levelAdjustmentActive = m_selectedItems[0].GainVisible;
            m_selectedSubZone = m_selectedItems[0].SubZone;
            m_selectedColor = m_selectedItems[0].Background;
            m_selectedOrientation = m_selectedItems[0].Orientation;
            m_selectedSize = m_selectedItems[0].Size;

            // The first control is compared with itself as well, which is harmless because it
            // always matches. For example, three controls with sizes Small, Small and Large leave
            // SelectedSizeMismatch true.
            foreach (var subzControl in m_selectedItems)
            {
                TextLabelActiveMismatch |= m_textLabelActive != subzControl.TextLabelVisible;
                LevelAdjustmentActiveMismatch |= m_levelAdjustmentActive != subzControl.GainVisible;
                SelectedSubZoneMismatch |= m_selectedSubZone != subzControl.SubZone;
                SelectedColorMismatch |= !Equals(m_selectedColor, subzControl.Background);
                SelectedOrientationMismatch |= m_selectedOrientation != subzControl.Orientation;
                SelectedSizeMismatch |= m_selectedSize != subzControl.Size;
            }

            // If every control shares one sub-zone but the popup cannot select it, the editor
            // shows no sub-zone. On a mismatch the first control's sub-zone is kept.
            if (!SelectedSubZoneMismatch && !ControlSubZonesPatchingPopup.TrySelect(m_selectedSubZone))
            {
                m_selectedSubZone = null;
            }

            // Raised explicitly because the field was set directly above. The other values are
            // notified below.
            NotifyOfPropertyChange(() => SelectedSubZone);

            // The orientation and size are cleared only after the loop, because the loop compares
            // against the first control's values.
            if (SelectedOrientationMismatch)
            {
                m_selectedOrientation = null;
            }

            if (SelectedSizeMismatch)
            {
                m_selectedSize = null;
            }

            NotifyOfPropertyChange(() => TextLabelActive);
            NotifyOfPropertyChange(() => LevelAdjustmentActive);
            NotifyOfPropertyChange(() => SelectedColor);
            NotifyOfPropertyChange(() => SelectedOrientation);
            NotifyOfPropertyChange(() => SelectedSize);
        }

        /// <summary>
        ///     Enables applying color changes to the selected items.
        /// </summary>
        public void Loaded()
        {
            m_raiseChanges = true;
        }

        /// <summary>
        ///     Sets the orientation horizontal.
        /// </summary>
        public void SetOrientationHorizontal()
        {
            SelectedOrientation = Orientation.Horizontal;
        }

        /// <summary>
        ///     Sets the orientation vertical.
        /// </summary>
        public void SetOrientationVertical()
        {
            SelectedOrientation = Orientation.Vertical;
        }

        /// <summary>
        ///     Sets the size large.
        /// </summary>
        public void SetSizeLarge()
        {
            SelectedSize = UIControlSize.Large;
        }

        /// <summary>
        ///     Sets the size small.
        /// </summary>
        public void SetSizeSmall()
        {
            SelectedSize = UIControlSize.Small;
        }

        /// <summary>
        ///     Disables applying color changes to the selected items.
        /// </summary>
        public void Unloaded()
        {
            m_raiseChanges = false;
        }
    }
}
