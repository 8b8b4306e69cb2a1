/*
 * A view model for one input priority slot under a ChannelSettings parent. It holds the
 * per-priority source blocks it represents and exposes bindable text, drag and move state.
 * IsForced mirrors whether the parent's default priority points at this slot. CustomThr aggregates
 * the signal-detect thresholds of the selected sources. Init must run before any threshold access,
 * because Sources stays null until then. The item listens to the parent, to its source block and
 * to the current digital source, and DisposeManagedResources removes all three handlers.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.ComponentModel;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.ViewModels.Sources;
using DalroVio.Audio.Common.Wrappers;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.InputSub
{
    public class InputItem : ChildBase<ChannelSettings>
    {
        #region Fields

        private bool m_canGoLeft;
        private bool m_canGoRight;
        /// <summary>
        /// The digital source currently watched for tapped channel and device changes. It is
        /// swapped whenever the source block's EditableState changes and is unsubscribed on
        /// dispose.
        /// </summary>
        private DigitalSignalSource m_currentDigitalSignalSource;
        private double m_customThr;
        private bool m_customThrMismatch;
        private string m_danteName;
        private int m_index;
        private bool m_isBlocked;
        private bool m_isDraggingOverFromLeft;
        private bool m_isDraggingOverFromRight;
        private bool m_isForced;
        private bool m_isMismatch;
        private string m_title;
        private string m_value;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Each entry pairs a priority block with its candidate sources. The selected candidate is
        /// always found through PriorityBlock.SourceIndex.EditableState, not through the tuple's
        /// integer.
        /// </summary>
        public List<(PriorityBlock PriorityBlock, List<SourceBlock> Sources, int SourceIndex)> Sources { get; private set; }
        
        /// <summary>
        /// Like the other setters here, this returns early on an equal value, so change
        /// notifications fire only on real changes.
        /// </summary>
        public string Title
        {
            get { return m_title; }
            set
            {
                if (m_title == value) return;

                m_title = value;

                OnPropertyChanged(nameof(Title));
            }
        }

        public int Index
        {
            get { return m_index; }
            set
            {
                if (m_index == value) return;

                m_index = value;

                OnPropertyChanged(nameof(Index));
            }
        }

        public string Value
        {
            get { return m_value; }
            set
            {
                if (m_value == value) return;

                m_value = value;

                OnPropertyChanged(nameof(Value));
            }
        }

        public string DanteName
        {
            get { return m_danteName; }
            set
            {
                if (m_danteName == value)
                {
                    return;
                }

                m_danteName = value;

                OnPropertyChanged(nameof(DanteName));
            }
        }

        public bool CanGoLeft
        {
            get { return m_canGoLeft; }
            set
            {
                if (m_canGoLeft == value) return;

                m_canGoLeft = value;

                OnPropertyChanged(nameof(CanGoLeft));
            }
        }

        public bool CanGoRight
        {
            get { return m_canGoRight; }
            set
            {
                if (m_canGoRight == value) return;

                m_canGoRight = value;

                OnPropertyChanged(nameof(CanGoRight));
            }
        }

        public bool IsMismatch
        {
            get { return m_isMismatch; }
            set
            {
                if (m_isMismatch == value) return;

                m_isMismatch = value;

                OnPropertyChanged(nameof(IsMismatch));
                // The parent combines every item's mismatch flags into its own state, so each
                // change must trigger a recompute there.
                Parent.UpdateOverallMismatch();
            }
        }

        public bool IsBlocked
        {
            get { return m_isBlocked; }
            set
            {
                if (m_isBlocked == value) return;

                m_isBlocked = value;

                OnPropertyChanged(nameof(IsBlocked));
            }
        }

        public bool IsForced
        {
            get => m_isForced;
            // Setting this from outside passes true, so any change writes this item's Index back
            // as the parent's DefaultPriority. That write happens whether the new value is true or
            // false.
            set => setIsForced(value, true);
        }

        public double CustomThr
        {
            get { return m_customThr; }
            // An external set pushes the value into every selected source's threshold; internal
            // recalculation calls SetCustomThr with false instead.
            set => SetCustomThr(value, true);
        }

        public bool CustomThrMismatch
        {
            get { return m_customThrMismatch; }
            set
            {
                if (m_customThrMismatch == value) return;

                m_customThrMismatch = value;

                OnPropertyChanged(nameof(CustomThrMismatch));
                // Threshold mismatch also feeds the parent's overall mismatch state.
                Parent.UpdateOverallMismatch();
            }
        }

        public bool IsDraggingOverFromLeft
        {
            get { return m_isDraggingOverFromLeft; }
            set
            {
                if (value == m_isDraggingOverFromLeft) return;

                m_isDraggingOverFromLeft = value;

                OnPropertyChanged(nameof(IsDraggingOverFromLeft));
            }
        }

        public bool IsDraggingOverFromRight
        {
            get { return m_isDraggingOverFromRight; }
            set
            {
                if (value == m_isDraggingOverFromRight) return;

                m_isDraggingOverFromRight = value;

                OnPropertyChanged(nameof(IsDraggingOverFromRight));
            }
        }

        public SourcesWrappersViewModel SourceNavigator { get; private set; }
        
        #endregion Properties

        #region Constructors

        public InputItem(ChannelSettings parent)
        {
            Parent = parent;

            Parent.PropertyChanged += Parent_PropertyChanged;

            // This runs while Index is still 0. Afterwards IsForced is recomputed only when the
            // parent's DefaultPriority or DefaultPriorityMismatch changes, not when Index changes.
            updateIsForced();
        }

        #endregion Constructors

        #region Methods

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ChannelSettings.DefaultPriority) ||
                e.PropertyName == nameof(ChannelSettings.DefaultPriorityMismatch))
            {
                updateIsForced();
            }
        }

        /// <summary>
        /// Runs when the bound source block changes its selected source. It moves the tapping
        /// subscription to the new digital source and refreshes Value and DanteName.
        /// </summary>
        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IEditableComponent<ISignalSource>.EditableState))
            {
                if (!(sender is IEditableComponent<ISignalSource> source))
                    return;

                // The old subscription is removed before reassigning, so a source that is no
                // longer selected cannot keep updating DanteName.
                if (m_currentDigitalSignalSource != null)
                {
                    m_currentDigitalSignalSource.PropertyChanged -= m_currentDigitalSignalSource_PropertyChanged;
                }

                m_currentDigitalSignalSource = source.EditableState as DigitalSignalSource;

                if (m_currentDigitalSignalSource != null)
                {
                    m_currentDigitalSignalSource.PropertyChanged += m_currentDigitalSignalSource_PropertyChanged;
                }

                // A null selection is shown as the localized "None" text.
                Value = source.EditableState != null
                    ? source.EditableState.Description
                    : LocalizationManager.GetResource<string>(AudioCommonTextKeys.None);

                DanteName = ChannelSettings.GetFullTappingString(source.EditableState);
            }
        }

        /// <summary>
        /// Reads the tapping string from the navigator's model rather than from the sender. It
        /// exits early when there is no navigator, which is the case when Init ran without new
        /// source selection.
        /// </summary>
        private void m_currentDigitalSignalSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DigitalSignalSource.TappedChannel) ||
                e.PropertyName == nameof(DigitalSignalSource.TappedDevice))
            {
                SourcesWrappersViewModel i_nav  = SourceNavigator;

                if (i_nav is null) return;

                SourceBlock i_srcBlock = i_nav.Model;

                if (i_srcBlock is null) return;

                DanteName = ChannelSettings.GetFullTappingString(i_srcBlock.Source.EditableState);
            }
        }

        /// <summary>
        /// Parent-driven calls pass false. They skip the equality check so the event is always
        /// raised, and they do not write back to the parent. Without that, writing DefaultPriority
        /// would raise the parent's change event again and loop back here.
        /// </summary>
        private void setIsForced(bool value, bool updateSelectedValues)
        {
            if (updateSelectedValues &&
                m_isForced == value)
            {
                return;
            }

            m_isForced = value;

            OnPropertyChanged(nameof(IsForced));

            if (updateSelectedValues)
            {
                Parent.DefaultPriority = Index;
            }
        }

        private void updateIsForced()
        {
            // Example: DefaultPriority 2 and Index 2 give true, unless DefaultPriorityMismatch is
            // set, in which case every item reads false.
            setIsForced(Parent.DefaultPriority == Index && !Parent.DefaultPriorityMismatch, false);
        }

        /// <summary>
        /// Removes handlers from the navigator's source block, the digital source and the parent,
        /// then disposes the navigator. Removing a handler that was never added, as in the
        /// multi-priority Init path, has no effect on a .NET event.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            SourcesWrappersViewModel i_nav = SourceNavigator;

            if (i_nav != null)
            {
                SourceBlock i_srcBlock = i_nav.Model;

                if (i_srcBlock != null)
                {
                    // ReSharper disable once DelegateSubtraction
                    i_srcBlock.Source.PropertyChanged -= Source_PropertyChanged;
                }

                i_nav.Dispose();
            }

            if (m_currentDigitalSignalSource != null)
            {
                m_currentDigitalSignalSource.PropertyChanged -= m_currentDigitalSignalSource_PropertyChanged;
            }

            // ReSharper disable once DelegateSubtraction
            Parent.PropertyChanged -= Parent_PropertyChanged;

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Stores the value and raises the change event before looking at the parent's
        /// capabilities. Without new source selection the sources are never touched and the
        /// mismatch is cleared. With updateSelectedValues true, the value is written into each
        /// selected source and the mismatch is cleared. With false, the mismatch is recomputed from
        /// the sources: thresholds of -40 and -40 give false, and -40 and -30 give true.
        /// </summary>
        protected void SetCustomThr(double value, bool updateSelectedValues)
        {
            if (updateSelectedValues &&
                m_customThr == value)
            {
                return;
            }

            m_customThr = value;

            OnPropertyChanged(nameof(CustomThr));

            if (!Parent.SupportsNewSourceSelection)
            {
                CustomThrMismatch = false;
                return;
            }

            if (updateSelectedValues)
            {
                foreach (var priorityCell in Sources)
                {
                    priorityCell.Sources[priorityCell.PriorityBlock.SourceIndex.EditableState]
                    .CustomThresholdSignalDetect.EditableState = value;
                }

                CustomThrMismatch = false;
            }
            else
            {
                CustomThrMismatch = !Sources.Select
                         (x => x.Sources[x.PriorityBlock.SourceIndex.EditableState].CustomThresholdSignalDetect.EditableState)
                     .AllTheSame();
            }
        }

        /// <summary>
        /// With new source selection and one priority, binds directly to that priority's selected
        /// block and watches it for changes. With several priorities, builds a synthetic block for
        /// the shared selection by matching the current Value text against the available source
        /// descriptions. Value must therefore be set before this call for the match to work.
        /// </summary>
        public void Init(List<(PriorityBlock priorityBlock, List<SourceBlock> sources, int sourceIndex)> sources, bool supportNewSrcSel)
        {
            if (supportNewSrcSel)
            {
                SourceBlock src;

                if (sources.Count == 1)
                {
                    src = sources[0].sources[sources[0].priorityBlock.SourceIndex.EditableState];

                    src.Source.PropertyChanged += Source_PropertyChanged;

                    m_currentDigitalSignalSource = src.Source.EditableState as DigitalSignalSource;

                    if (m_currentDigitalSignalSource != null)
                    {
                        m_currentDigitalSignalSource.PropertyChanged += m_currentDigitalSignalSource_PropertyChanged;
                    }
                }
                else
                {
                    string localizedNone = LocalizationManager.GetResource<string>(AudioCommonTextKeys.None);
                    // On a mismatch no lookup happens and the unknown default is used. Otherwise
                    // an exact description match wins, and "None" matches wrappers that have no
                    // source. Failing that, a source group whose description equals Value is
                    // mapped to that group's default wrapper. The switch arms are tried top to
                    // bottom, so a digital group with offset 0 maps to the 1–8 Dante or AES67
                    // default, and any other digital group maps to 9–16.
                    SourceWrapper srcW = IsMismatch ? null : Parent.AvailableSources.GetSourceWrappersRecursive().FirstOrDefault(x => x.Source != null ? x.Description == Value : Value == localizedNone)
                                         ?? Parent.AvailableSources.GetSourceWrappersRecursive()
                                             .Select(x => x.Source?.SignalSourceGroup).FirstOrDefault
                                                 (x => x != null && Parent.GetDescriptionFromSourceGroup(x) == Value)
                                             switch
                                             {
                                                 AES3SourceGroup aes => Parent.AvailableSources.GetSourceWrappersRecursive().FirstOrDefault(x => x.Source == SourceChannelEntity.Instance.DefaultAes18Source),
                                                 USBSourceGroup usb => Parent.AvailableSources.GetSourceWrappersRecursive().FirstOrDefault(x => x.Source == SourceChannelEntity.Instance.DefaultUsb18Source),
                                                 AnalogSourceGroup analog => Parent.AvailableSources.GetSourceWrappersRecursive().FirstOrDefault(x => x.Source == SourceChannelEntity.Instance.DefaultAnalog18SignalSource),
                                                 DigitalSourceGroup dig when dig.Offset == 0 => Parent.AvailableSources.GetSourceWrappersRecursive().FirstOrDefault(x => x.Source == SourceChannelEntity.Instance.DefaultDante18SignalSource || x.Source == SourceChannelEntity.Instance.DefaultAes6718SignalSource)
                                                 , DigitalSourceGroup _ =>
                                                     Parent.AvailableSources.GetSourceWrappersRecursive().FirstOrDefault(x => x.Source == SourceChannelEntity.Instance.DefaultDante916SignalSource),
                                                                    _ => null
                                             };
                    // When no wrapper matched, or the wrapper has no source, the block falls back
                    // to the unknown default source.
                    src = new SourceChannelSourceBlock(SourceChannelEntity.Instance, Parent, this, srcW?.Source ?? SourceChannelEntity.Instance.DefaultUnknownSource);
                }

                // A navigator exists only with new source selection. In every other case
                // SourceNavigator stays null, and the handlers above check for that.
                SourceNavigator = new InputSourcesWrappersViewModel(Parent      )
                                  {
                                      Model = src
                };
            }

            // Sources must be assigned before UpdateCustomThr, which reads it immediately.
            Sources = sources;
            UpdateCustomThr();
        }

        public void MoveLeft()
        {
            // Reordering belongs to the parent, which owns the list of items and their indices.
            Parent.MoveItemToLeft(this);
        }

        public void MoveRight()
        {
            Parent.MoveItemToRight(this);
        }

        /// <summary>
        /// Shows the highest selected threshold and flags a mismatch when the thresholds differ.
        /// For example, -45 and -30 give -30 with a mismatch. An empty Sources list makes Max throw
        /// InvalidOperationException.
        /// </summary>
        public void UpdateCustomThr()
        {
            SetCustomThr(Sources.Max(x => x.Sources[x.PriorityBlock.SourceIndex.EditableState]
                .CustomThresholdSignalDetect.EditableState), false);
        }

        #endregion Methods
    }
}
