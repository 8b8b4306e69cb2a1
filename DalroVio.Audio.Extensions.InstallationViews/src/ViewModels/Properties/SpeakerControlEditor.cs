/*
 * Properties-panel view model that edits one or more SpeakerControl widgets at once, exposed as a
 * single shared instance. EditItemsProperties loads a selection: it seeds each editable value from
 * the first widget and raises the matching Mismatch flag when any other widget differs. The value
 * setters then write the new value onto every selected widget and clear that flag. Speaker
 * assignment is a separate flow: SelectSpeakers starts a workspace pick, and the selection-done
 * handler replaces the speakers on every selected widget. Loaded and Unloaded decide whether
 * colour changes reach the widgets.
 */
using DalroVio.Audio.Windows;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.Localization;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;
using DalroVio.Globalization.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Media;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    public class SpeakerControlEditor : BaseProprtiesEditor
    {
        private static SpeakerControlEditor m_instance;
        /// <summary>
        /// Creates the instance on first access; with the constructor private, every caller shares
        /// this one editor and its current selection.
        /// </summary>
        public static SpeakerControlEditor Instance => m_instance ?? (m_instance = new SpeakerControlEditor());

        /// <summary>
        /// Widgets currently being edited, refilled by EditItemsProperties; every value setter
        /// except the viewport orientation writes through to all of them.
        /// </summary>
        private readonly List<SpeakerControl> m_selectedItems;

        /// <summary>
        /// Each editable value pairs with a Mismatch flag that is true when the selected widgets
        /// disagree on it.
        /// </summary>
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
        private BindableCollection<ISpeaker> m_selectedSpeakers;
        private bool m_selectedSpeakersMismatch;
        private bool? m_textLabelActive;
        private bool m_textLabelActiveMismatch;
        /// <summary>
        /// Set by Loaded and cleared by Unloaded; it gates only the colour write-through, not the
        /// other properties.
        /// </summary>
        private bool m_raiseChanges;

        /// <summary>
        /// Unlike the other values this one is only stored and announced; it is never written to
        /// the selected widgets and has no mismatch flag.
        /// </summary>
        public Orientation? SelectedViewportOrientation
        {
            get => m_selectedViewportOrientation;
            set
            {
                if (m_selectedViewportOrientation == value) return;
                m_selectedViewportOrientation = value;
                NotifyOfPropertyChange(() => SelectedViewportOrientation);
            }
        }

        public bool? TextLabelActive
        {
            get => m_textLabelActive;
            set
            {
                if (m_textLabelActive == value) return;
                m_textLabelActive = value;
                // A null value writes nothing to the widgets, but the notification and the cleared
                // mismatch flag below still happen.
                if (value.HasValue)
                {
                    foreach (var item in m_selectedItems) item.TextLabelVisible = value.Value;
                }

                NotifyOfPropertyChange(() => TextLabelActive);
                // Once one value has been written to every widget they agree, so the indeterminate
                // state is dropped.
                TextLabelActiveMismatch = false;
            }
        }

        public BindableCollection<ISpeaker> SelectedSpeakers
        {
            get => m_selectedSpeakers;
            set
            {
                if (m_selectedSpeakers == value) return;
                m_selectedSpeakers = value;
                NotifyOfPropertyChange(() => SelectedSpeakers);
                SelectedSpeakersMismatch = false;
            }
        }

        public Orientation? SelectedOrientation
        {
            get => m_selectedOrientation;
            set
            {
                if (m_selectedOrientation == value) return;
                m_selectedOrientation = value;

                if (value.HasValue)
                {
                    foreach (var item in m_selectedItems) item.Orientation = value.Value;
                }

                NotifyOfPropertyChange(() => SelectedOrientation);
                SelectedOrientationMismatch = false;
            }
        }

        public UIControlSize? SelectedSize
        {
            get => m_selectedSize;
            set
            {
                if (m_selectedSize == value) return;
                m_selectedSize = value;
                if (value.HasValue)
                {
                    foreach (var item in m_selectedItems) item.Size = value.Value;
                }

                NotifyOfPropertyChange(() => SelectedSize);
                SelectedSizeMismatch = false;
            }
        }

        public Color SelectedColor
        {
            get => m_selectedColor;
            set
            {
                // Color is a struct, so Equals compares the channel values rather than identity.
                if (Equals(m_selectedColor, value)) return;
                m_selectedColor = value;

                // Outside the Loaded/Unloaded window the value is stored and announced but the
                // widgets keep their old background; the mismatch flag is still cleared.
                if (m_raiseChanges)
                {
                    foreach (var item in m_selectedItems) item.Background = value;
                }

                NotifyOfPropertyChange(() => SelectedColor);
                SelectedColorMismatch = false;
            }
        }

        public bool? LevelAdjustmentActive
        {
            get => m_levelAdjustmentActive;
            set
            {
                if (m_levelAdjustmentActive == value) return;
                m_levelAdjustmentActive = value;
                if (value.HasValue)
                {
                    foreach (var item in m_selectedItems) item.GainVisible = value.Value;
                }

                NotifyOfPropertyChange(() => LevelAdjustmentActive);
                LevelAdjustmentActiveMismatch = false;
            }
        }

        public bool? MuteActive
        {
            get => m_muteActive;
            set
            {
                if (m_muteActive == value) return;
                m_muteActive = value;
                if (value.HasValue)
                {
                    foreach (var item in m_selectedItems) item.MuteVisible = value.Value;
                }

                NotifyOfPropertyChange(() => MuteActive);
                MuteActiveMismatch = false;
            }
        }

        /// <summary>
        /// Mismatch flags are raised by EditItemsProperties and cleared by the matching value
        /// setter; the equality guard stops the |= loop from re-notifying when a flag does not
        /// change.
        /// </summary>
        public bool TextLabelActiveMismatch
        {
            get => m_textLabelActiveMismatch;
            set
            {
                if (m_textLabelActiveMismatch == value) return;
                m_textLabelActiveMismatch = value;
                NotifyOfPropertyChange(() => TextLabelActiveMismatch);
            }
        }

        public bool LevelAdjustmentActiveMismatch
        {
            get => m_levelAdjustmentActiveMismatch;
            set
            {
                if (m_levelAdjustmentActiveMismatch == value) return;
                m_levelAdjustmentActiveMismatch = value;
                NotifyOfPropertyChange(() => LevelAdjustmentActiveMismatch);
            }
        }

        public bool MuteActiveMismatch
        {
            get => m_muteActiveMismatch;
            set
            {
                if (m_muteActiveMismatch == value) return;
                m_muteActiveMismatch = value;
                NotifyOfPropertyChange(() => MuteActiveMismatch);
            }
        }

        public bool SelectedSpeakersMismatch
        {
            get => m_selectedSpeakersMismatch;
            set
            {
                if (m_selectedSpeakersMismatch == value) return;
                m_selectedSpeakersMismatch = value;
                NotifyOfPropertyChange(() => SelectedSpeakersMismatch);
            }
        }

        public bool SelectedColorMismatch
        {
            get => m_selectedColorMismatch;
            set
            {
                if (m_selectedColorMismatch == value) return;
                m_selectedColorMismatch = value;
                NotifyOfPropertyChange(() => SelectedColorMismatch);
            }
        }

        public bool SelectedOrientationMismatch
        {
            get => m_selectedOrientationMismatch;
            set
            {
                if (m_selectedOrientationMismatch == value) return;
                m_selectedOrientationMismatch = value;
                NotifyOfPropertyChange(() => SelectedOrientationMismatch);
            }
        }

        public bool SelectedSizeMismatch
        {
            get => m_selectedSizeMismatch;
            set
            {
                if (m_selectedSizeMismatch == value) return;
                m_selectedSizeMismatch = value;
                NotifyOfPropertyChange(() => SelectedSizeMismatch);
            }
        }

        /// <summary>
        /// Private so the shared Instance is the only editor; both lists start empty and are later
        /// refilled in place.
        /// </summary>
        private SpeakerControlEditor()
        {
            m_selectedItems = new List<SpeakerControl>();
            m_selectedSpeakers = new BindableCollection<ISpeaker>();
        }

        /// <summary>
        /// Starts an interactive speaker pick, passing m_selectedSpeakers as the current choice;
        /// the result arrives later through the workspace event subscribed here.
        /// </summary>
        public void SelectSpeakers()
        {
            // The explicit cast throws if the host's audio system is not a BaseEntitySystem.
            var audioSystem = (BaseEntitySystem)IoC.Get<IAudioPluginHost>().AudioSystem;
            audioSystem.EntityRemoved += AudioSystem_EntityRemoved;

            var ws = IoC.Get<IWorkspace>();
            ws.OnExternalSelectionDone += SpeakerControlEditor_OnExternalSelectionDone;

            var installationViews = IoC.Get<InstallationViews>();
            installationViews.SelectEntityInWorkspace<ISpeaker>(TextKeysInstallationViews.AssignSpeakersToViewTool.GetString(), TextKeysInstallationViews.Speakers.GetString(), m_selectedSpeakers);
        }

        /// <summary>
        /// Only speaker removals matter; the speaker leaves the bound list, while the widgets' own
        /// lists are not touched here.
        /// </summary>
        private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is not ISpeaker speaker) return;
            m_selectedSpeakers.Remove(speaker);
        }

        private void SpeakerControlEditor_OnExternalSelectionDone(object sender, List<IEntity> e)
        {
            var ws = IoC.Get<IWorkspace>();
            // Unsubscribing first makes the handler run once per SelectSpeakers call instead of on
            // every later external selection.
            ws.OnExternalSelectionDone -= SpeakerControlEditor_OnExternalSelectionDone;

            m_selectedSpeakers.Clear();

            // Entities that are not speakers are dropped from the picked set.
            var list = e.OfType<ISpeaker>().ToList();
            m_selectedSpeakers.AddRange(list);
            // Each selected widget ends up with exactly the picked speakers, replacing whatever it
            // had before.
            foreach (var item in m_selectedItems)
            {
                item.ClearSpeakers();
                item.AddSpeakers(list);
            }
        }

        /// <summary>
        /// Called when the panel gets a new selection; items that are not SpeakerControl are
        /// ignored.
        /// </summary>
        public override void EditItemsProperties(IEnumerable items)
        {
            m_selectedItems.Clear();
            // With null or no SpeakerControl in the input the list stays empty and the displayed
            // values keep the previous selection's contents, while setters then write to nothing.
            if (items == null) return;

            m_selectedItems.AddRange(items.OfType<SpeakerControl>());
            if (m_selectedItems.Count == 0) return;

            // Reset before the loop because the loop can only OR flags to true, never back to
            // false.
            TextLabelActiveMismatch = false;
            LevelAdjustmentActiveMismatch = false;
            MuteActiveMismatch = false;
            SelectedSpeakersMismatch = false;
            SelectedColorMismatch = false;
            SelectedOrientationMismatch = false;
            SelectedSizeMismatch = false;

            // Backing fields are written directly, not through the setters, so loading a selection
            // never pushes the first widget's values back onto the whole selection. Change
            // notifications for them are raised once the values are final.
            m_textLabelActive = m_selectedItems[0].TextLabelVisible;
            m_levelAdjustmentActive = m_selectedItems[0].GainVisible;
            m_muteActive = m_selectedItems[0].MuteVisible;
            m_selectedColor = m_selectedItems[0].Background;
            m_selectedOrientation = m_selectedItems[0].Orientation;
            m_selectedSize = m_selectedItems[0].Size;

            // The list is refilled in place, so bindings see collection changes and
            // SelectedSpeakers needs no property notification.
            m_selectedSpeakers.Clear();
            m_selectedSpeakers.AddRange(m_selectedItems[0].Speakers);

            // Compares every widget, the first included, against the seeded values; the first
            // always matches itself.
            foreach (var item in m_selectedItems)
            {
                TextLabelActiveMismatch |= m_textLabelActive != item.TextLabelVisible;
                LevelAdjustmentActiveMismatch |= m_levelAdjustmentActive != item.GainVisible;
                MuteActiveMismatch |= m_muteActive != item.MuteVisible;
                // Set comparison ignores order and duplicates: seeded [A, B] against a widget with
                // [B, A] is no mismatch, against [A] it is.
                SelectedSpeakersMismatch |= !(new HashSet<ISpeaker>(m_selectedSpeakers)).SetEquals(item.Speakers);
                SelectedColorMismatch |= !Equals(m_selectedColor, item.Background);
                SelectedOrientationMismatch |= m_selectedOrientation != item.Orientation;
                SelectedSizeMismatch |= m_selectedSize != item.Size;
            }

            // Only orientation and size become null on mismatch, so neither choice shows as
            // picked; the flags, label, gain, mute and colour keep the first widget's value
            // alongside their raised flag. Example: sizes Small, Small, Large seed Small, the
            // third raises the flag, and the size becomes null.
            if (SelectedOrientationMismatch) m_selectedOrientation = null;
            if (SelectedSizeMismatch) m_selectedSize = null;

            // Raised only after the loop so bindings read the final, possibly nulled, values
            // rather than intermediate ones.
            NotifyOfPropertyChange(() => TextLabelActive);
            NotifyOfPropertyChange(() => LevelAdjustmentActive);
            NotifyOfPropertyChange(() => MuteActive);
            NotifyOfPropertyChange(() => SelectedColor);
            NotifyOfPropertyChange(() => SelectedOrientation);
            NotifyOfPropertyChange(() => SelectedSize);
        }

        /// <summary>
        /// These shortcuts go through the setters, so they write to every selected widget and clear
        /// the matching mismatch flag.
        /// </summary>
        public void SetOrientationVertical() => SelectedOrientation = Orientation.Vertical;
        public void SetOrientationHorizontal() => SelectedOrientation = Orientation.Horizontal;
        public void SetSizeSmall() => SelectedSize = UIControlSize.Small;
        public void SetSizeLarge() => SelectedSize = UIControlSize.Large;

        /// <summary>
        /// Only the colour write-through depends on this flag; all other setters update the widgets
        /// whether or not the view is loaded.
        /// </summary>
        public void Loaded() => m_raiseChanges = true;
        public void Unloaded() => m_raiseChanges = false;
    }
}
