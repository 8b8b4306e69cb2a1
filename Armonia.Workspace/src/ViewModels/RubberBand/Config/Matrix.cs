/*
 * Shows one editable row per input signal that feeds the speaker blocks selected in the parent
 * workspace state. It collects each block's signal links through ISupportSpeakerMatrix and groups
 * them by input GlobalIndex into MatrixItem rows. Each selection change rebuilds the rows, after
 * detaching the handlers attached for the previous selection. Changes to a link's weight or mute
 * state are copied back into the matching rows, and the rows' mismatch flags feed the overall
 * mismatch. Copy and paste store each row's box value and mute by row position, and presets
 * overwrite every row after a Yes/No confirmation.
 */
using DalroVio.Entities.Components.Base;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.MessageBoxes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Armonia.Workspace.States.Config;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Localization;
using DalroVio.Extensions;
using DalroVio.Globalization;
using static Armonia.Workspace.States.Config.ConfigMatrix;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities;
using Armonia.Workspace.States;
using JetBrains.Annotations;

namespace Armonia.Workspace.ViewModels.RubberBand.Config
{
    public class Matrix : BaseRubberBandWithRelative
    {
        #region Fields
        /// <summary>
        /// Backing list for the rows, exposed only through the read-only bindable MatrixItems; its
        /// Lock guards bulk removal, copy and paste.
        /// </summary>
        private readonly ThreadSafeObservableCollection<MatrixItem> m_matrixItems;
        private double m_Max;
        private double m_Min;
        /// <summary>
        /// Static fields are shared by every Matrix instance: MaxValue and MinValue are the
        /// absolute limits used outside relative mode.
        /// </summary>
        public static double MaxValue = 0;
        public static double MinValue = -60.1;
        /// <summary>
        /// Mirrors the IsRelativeMode value most recently applied by any instance in
        /// OnIsRelativeModeChanged.
        /// </summary>
        public static bool RelativeMode = false;
        /// <summary>
        /// Blocks captured at the last rebuild, kept so the next rebuild can unsubscribe from
        /// exactly those blocks' links even after Parent.SelectedItems has changed; it starts
        /// empty, so the first unsubscribe pass does nothing.
        /// </summary>
        private List<BlockBase> m_selectedSpeakerBlocks;
        #endregion

        #region Properties
        [UsedImplicitly]
        public double Min
        {
            get { return m_Min; }
            set
            {
                // Exact double comparison; an unchanged value raises no notification.
                if (m_Min == value) return;
                m_Min = value;
                NotifyOfPropertyChange("Min");
            }
        }

        [UsedImplicitly]
        public double Max
        {
            get { return m_Max; }
            set
            {
                if (m_Max == value) return;
                m_Max = value;
                NotifyOfPropertyChange("Max");
            }
        }

        public SimpleReadOnlyObservableCollection<MatrixItem> MatrixItems { get; private set; }
        #endregion

        #region Public Constructors
        /// <summary>
        /// The collection and the block list must exist before refreshSelection runs, because it
        /// iterates both.
        /// </summary>
        public Matrix(BaseWorkspaceState parent)
            : base(parent)
        {
            m_matrixItems = new ThreadSafeObservableCollection<MatrixItem>();
            MatrixItems = m_matrixItems.AsReadOnlyBindable();
            m_selectedSpeakerBlocks=new List<BlockBase>();
            refreshBoxLimits();
            refreshSelection();
        }
        #endregion

        #region Protected Methods
        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.WorkspaceState_SelectedItemsChanged(sender, e);
            // Rows are rebuilt before copy and paste are re-evaluated, since both checks depend on
            // the selection count.
            refreshSelection();
            UpdateCanCopy();
            UpdateCanPaste();
        }
        #endregion

        #region Private Methods

        private string InputName(int index)
        {
            // One-based label: index 0 gives "1", index 5 gives "6".
            return (index + 1).ToString();
        }

        /// <summary>
        /// Relative mode gives a fixed range of -12 to 12; otherwise the static limits apply, for
        /// example -60.1 to 0 with the initial values.
        /// </summary>
        private void refreshBoxLimits()
        {
            Max = IsRelativeMode ? 12 : MaxValue;
            Min = IsRelativeMode ? -12 : MinValue;
        }
        private void refreshSelection()
        {
            // Handlers on the outgoing rows are removed before those rows are cleared, so the
            // discarded rows no longer call back into this view model.
            foreach (var item in m_matrixItems)
                item.PropertyChanged -= matrixItem_PropertyChanged;
            // Uses the stored previous selection rather than Parent.SelectedItems, which already
            // holds the new selection.
            foreach (var value in m_selectedSpeakerBlocks.Where(x=>x!=null))
            {
                int speakerIndex = value.GlobalIndex;
                if (value.RootEntity is ISupportSpeakerMatrix supptSpkMatrix)
                {
                    var speakerLinks = supptSpkMatrix.GetSpeakerLinks(speakerIndex);
                    foreach (SignalLink signalLink in speakerLinks)
                    {
                        signalLink.Weight.PropertyChanged -= boxValue_OnPropertyChanged;
                        signalLink.MuteState.PropertyChanged -= boxValue_OnPropertyChanged;
                    }
                }
            }

            
            using (var wtoken = m_matrixItems.Lock.CreateWriteToken())
            {
                wtoken.Acquire();

                // Removes from the end under the write token until the collection is empty.
                while (m_matrixItems.Count > 0)
                {
                    m_matrixItems.RemoveAt(m_matrixItems.Count - 1);
                }
            }

            // With nothing selected, the rows stay empty and m_selectedSpeakerBlocks keeps the
            // previous blocks.
            if (Parent == null || Parent.SelectedItems.Count() == 0)
            {
                return;
            }

            List<SignalLink> outputs = new List<SignalLink>();

            m_selectedSpeakerBlocks = Parent.SelectedItems.OfType<BlockBase>().ToList();
            foreach (var value in m_selectedSpeakerBlocks)
            {

                int speakerIndex = value.GlobalIndex;
                // Blocks whose root entity does not implement ISupportSpeakerMatrix add no links
                // and therefore no rows.
                if (value.RootEntity is ISupportSpeakerMatrix supptSpkMatrix)
                {
                    var speakerLinks = supptSpkMatrix.GetSpeakerLinks(speakerIndex);
                    foreach (SignalLink signalLink in speakerLinks)
                    {
                        // Removing before adding keeps at most one subscription of this handler
                        // per event, even if a link is reached more than once.
                        signalLink.Weight.PropertyChanged -= boxValue_OnPropertyChanged;
                        signalLink.Weight.PropertyChanged += boxValue_OnPropertyChanged;
                        signalLink.MuteState.PropertyChanged -= boxValue_OnPropertyChanged;
                        signalLink.MuteState.PropertyChanged += boxValue_OnPropertyChanged;
                    }
                    outputs.AddRange(speakerLinks);
                }
            }
            // Example: two selected speakers, each fed by inputs 0 and 1, give two rows keyed 0
            // and 1, each holding two links.
            m_matrixItems.AddRange(outputs.GroupBy(g => g.Input.GlobalIndex).Select(s => new MatrixItem(this, s.Key, s)));

            foreach (MatrixItem item in m_matrixItems)
            {
                // A null root entity casts to null, and that row is skipped; a skipped row gets no
                // label and no mismatch handler.
                var spks = item.SignalLinks.Select(ss => (ISupportSpeakerMatrix)ss.RootEntity).ToList();
                if (spks.Count == 0)
                    continue;
                if (spks.Any(x => x == null))
                    continue;

                item.BoxDescription = InputName(item.GlobalIndex);

                item.PropertyChanged -= matrixItem_PropertyChanged;
                item.PropertyChanged += matrixItem_PropertyChanged;
            }

            // The overall mismatch is computed once, after every row exists; each row then
            // refreshes its displayed values for the current mode.
            UpdateOverallMismatch();
            m_matrixItems.ForEach(f =>
            {
                f.UpdateBoxValuesForMode();
            });
        }

        private void boxValue_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            // Only EditableState changes are handled, and they are ignored while any row reports
            // IsUpdating.
            if (e.PropertyName == "EditableState")
            {
                
                if (!m_matrixItems.Any(x => x.IsUpdating))
                {
                    // Links are re-read from the current Parent.SelectedItems rather than from
                    // m_selectedSpeakerBlocks.
                    foreach (var value in Parent.SelectedItems.OfType<BlockBase>().ToList())
                    {
                        int speakerIndex = value.GlobalIndex;
                        if (value.RootEntity is ISupportSpeakerMatrix supptSpkMatrix)
                        {
                            var speakerLinks = supptSpkMatrix.GetSpeakerLinks(speakerIndex);
                            // Each link is matched to the item whose GlobalIndex equals the
                            // link's input GlobalIndex.
                            for (int i = 0; i < speakerLinks.Count; i++)
                            {
                                foreach (var matrixItem in m_matrixItems)
                                {
                                    if (matrixItem.GlobalIndex == speakerLinks[i].Input.GlobalIndex)
                                    {
                                        // When several selected speakers share an input, each
                                        // later link overwrites the row, so the row ends with the
                                        // last speaker's weight and mute.
                                        matrixItem.BoxValue = speakerLinks[i].Weight.EditableState;
                                        matrixItem.BoxMute = speakerLinks[i].MuteState.EditableState;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void matrixItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two per-row mismatch flags affect the overall mismatch; other row property
            // changes are ignored.
            if (e.PropertyName == "IsDifferentValues" || e.PropertyName == "IsDifferentMutes")
            {
                UpdateOverallMismatch();
            }

        }

        protected override bool EvaluateCanCopy()
        {
            // Copying also requires at least one selected item in the parent.
            return base.EvaluateCanCopy() && Parent.SelectedItems.Count > 0;
        }

        protected override bool EvaluateCanPaste()
        {
            return base.EvaluateCanPaste() && Parent.SelectedItems.Count > 0;
        }

        protected override bool EvaluateOverallMismatch()
        {
            // True as soon as any row flags differing values or differing mutes.
            return m_matrixItems.Any(x => x.IsDifferentValues || x.IsDifferentMutes);
        }

        protected override bool InternalCopyInClipboard()
        {
            // The inherited clipboard is cleared first, so entries from an earlier, larger matrix
            // do not linger.
            m_clipboard.Clear();
            using (var token = m_matrixItems.Lock.CreateReadToken())
            {
                token.Acquire();
                for (int i = 0; i < m_matrixItems.Count; i++)
                {
                    MatrixItem matrixItem = m_matrixItems[i];
                    // Keys are positional: row 0 is stored as "0_value" and "0_mute", row 1 as
                    // "1_value" and "1_mute".
                    m_clipboard.Add($"{i}_value", matrixItem.BoxValue);
                    m_clipboard.Add($"{i}_mute", matrixItem.BoxMute);
                }
            }

            return true;
        }

        /// <summary>
        /// Pasting matches rows by position, not by input index, so a clipboard taken from a
        /// different selection lands on whichever rows share those positions.
        /// </summary>
        protected override bool InternalPasteFromClipboard()
        {
            using (var token = m_matrixItems.Lock.CreateReadToken())
            {
                token.Acquire();
                for (int i = 0; i < m_matrixItems.Count; i++)
                {
                    MatrixItem matrixItem = m_matrixItems[i];

                    string valueKey = $"{i}_value";
                    // A missing key leaves that row's value unchanged; rows beyond the copied
                    // count keep their current values.
                    if (m_clipboard.TryGetValue(valueKey, out double boxValue))
                    {
                        matrixItem.BoxValue = boxValue;
                    }

                    string muteKey = $"{i}_mute";
                    if (m_clipboard.TryGetValue(muteKey, out bool boxMute))
                    {
                        matrixItem.BoxMute = boxMute;
                    }
                }
            }
            return true;
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            // Only ConfigMatrix workspace states are accepted.
            return state is ConfigMatrix;
        }

        protected override void OnIsRelativeModeChanged()
        {
            // The static mirror is updated before the base handling runs; the limits are then
            // recomputed before each row redisplays its values against them.
            RelativeMode = IsRelativeMode;
            base.OnIsRelativeModeChanged();
            refreshBoxLimits();

            m_matrixItems.ForEach(f =>
            {
                f.UpdateBoxValuesForMode();
            });
        }


        #endregion
        #region Presets

        public enum MatrixPresetEnum
        {
            Mute = 0,
            FirstToAll = 1,
            SecondToAll = 2,
            FirstAndSecondToAll = 3,
        }

        

        /// <summary>
        /// An empty matrix returns without touching relative mode; otherwise relative mode is
        /// switched off before any row is written, and the presets read Min and Max after that.
        /// </summary>
        public void SetPreset(MatrixPresetEnum preset)
        {

            if (m_matrixItems == null || m_matrixItems.Count == 0)
            {
                return;
            }
            IsRelativeMode = false;
            switch (preset)
            {
                case MatrixPresetEnum.Mute:
                    foreach (var item in m_matrixItems)
                    {
                        // Mute here means every row is set to Min (for example -60.1 with the
                        // initial limits) while the mute flag is cleared; this branch clears
                        // IsDifferentValues only when it is set.
                        item.BoxValue = Min;
                        item.BoxMute = false;
                        if (item.IsDifferentValues)
                            item.IsDifferentValues = false;
                    }
                    break;
                case MatrixPresetEnum.FirstToAll:
                    foreach (var item in m_matrixItems)
                    {
                        // Only the row for input GlobalIndex 0 receives Max; every other row
                        // receives Min.
                        item.BoxValue = ((item.GlobalIndex == 0) ?  Max : Min);
                        item.BoxMute = false;
                        item.IsDifferentValues = false;
                    }
                    break;
                case MatrixPresetEnum.SecondToAll:
                    foreach (var item in m_matrixItems)
                    {
                        // Only the row for input GlobalIndex 1 receives Max.
                        item.BoxValue = ((item.GlobalIndex == 1) ?  Max : Min);
                        item.BoxMute = false;
                        item.IsDifferentValues = false;
                    }
                    break;
                case MatrixPresetEnum.FirstAndSecondToAll:
                    foreach (var item in m_matrixItems)
                    {
                        // Rows for inputs 0 and 1 receive a fixed -6, independent of Max; every
                        // other row receives Min.
                        item.BoxValue = ((item.GlobalIndex == 0 || item.GlobalIndex == 1) ? -6 : Min);
                        item.BoxMute = false;
                        item.IsDifferentValues = false;
                    }
                    break;

            }
        }

        /// <summary>
        /// The warning dialog defaults to No, and choosing No applies nothing; SetMute,
        /// SetSecondToAll and SetFirstAndSecondToAll use the same dialog before calling their own
        /// preset.
        /// </summary>
        public void SetFirstToAll()
        {
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrix), LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrixTitle), AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No) == AdvancedMessageBoxResult.No)
            {
                return;
            }
            SetPreset(MatrixPresetEnum.FirstToAll);
        }

        public void SetMute()
        {
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrix), LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrixTitle), AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No) == AdvancedMessageBoxResult.No)
            {
                return;
            }
            SetPreset(MatrixPresetEnum.Mute);
        }

        public void SetSecondToAll()
        {
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrix), LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrixTitle), AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No) == AdvancedMessageBoxResult.No)
            {
                return;
            }
            SetPreset(MatrixPresetEnum.SecondToAll);
        }

        public void SetFirstAndSecondToAll()
        {
            if (IoC.Get<ShowAdvancedMessageBox>()(LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrix), LocalizationManager.GetResource<string>(AudioCommonTextKeys.ApplyMatrixTitle), AdvancedMessageBoxButton.YesNo, MessageBoxImage.Warning, AdvancedMessageBoxResult.No) == AdvancedMessageBoxResult.No)
            {
                return;
            }
            SetPreset(MatrixPresetEnum.FirstAndSecondToAll);
        }
        #endregion
    }
}
