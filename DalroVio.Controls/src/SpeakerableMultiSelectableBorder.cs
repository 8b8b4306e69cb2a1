/*
 * Border for a speakerable item that can pull one speaker's selected ways onto free speakerables
 * of a container. UpdateIsSelected recomputes the read-only CanLoadSpeakerPreset from the selected
 * speakers. TrySetIsSelected uses that flag, the container and the selection holder to choose
 * between plain selection and automatic assignment. That assignment pairs ways with speakerables
 * by position, assigns each pair and loads its speaker info, stopping at the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Speakers;

namespace DalroVio.Controls
{
    public class SpeakerableMultiSelectableBorder : BaseSpeakerMultiSelectableBorder
    {
        /// <summary>
        /// Read-only outside the class: only the protected setter writes it, through this key. It
        /// starts true until UpdateIsSelected runs.
        /// </summary>
        public static readonly DependencyPropertyKey CanLoadSpeakerPresetPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "CanLoadSpeakerPreset",
                typeof(bool),
                typeof(SpeakerableMultiSelectableBorder),
                new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty CanLoadSpeakerPresetProperty = CanLoadSpeakerPresetPropertyKey.DependencyProperty;

        public static readonly DependencyProperty SpeakerableContainerProperty = DependencyProperty.Register(
                "SpeakerableContainer",
                typeof(ISpeakerableContainer),
                typeof(SpeakerableMultiSelectableBorder),
                new FrameworkPropertyMetadata(default(ISpeakerableContainer)));

        public static readonly DependencyProperty IsSplitAssignProperty = DependencyProperty.Register(
                "IsSplitAssign",
                typeof(bool),
                typeof(SpeakerableMultiSelectableBorder),
                new FrameworkPropertyMetadata(false));

        /// <summary>
        /// The container that supplies free speakerables and loads speaker info; without it,
        /// assignment and selection return false.
        /// </summary>
        public ISpeakerableContainer SpeakerableContainer { get => (ISpeakerableContainer)GetValue(SpeakerableContainerProperty); set => SetValue(SpeakerableContainerProperty, value); }

        public bool IsSplitAssign { get => (bool)GetValue(IsSplitAssignProperty); set => SetValue(IsSplitAssignProperty, value); }

        public bool CanLoadSpeakerPreset
        {
            get => (bool) GetValue(CanLoadSpeakerPresetProperty);
            protected set => SetValue(CanLoadSpeakerPresetPropertyKey, value);
        }

        static SpeakerableMultiSelectableBorder()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(SpeakerableMultiSelectableBorder), 
                new FrameworkPropertyMetadata(typeof(SpeakerableMultiSelectableBorder)));
        }

        protected override void UpdateIsSelected(IList list)
        {
            var speakerableContainer = SpeakerableContainer;
            if (speakerableContainer != null)
            {
                var speakers = from speaker in list.SelectSpeakers() select speaker;
                // All over an empty set is true, so a selection with no speakers still allows
                // loading whenever a container is set.
                CanLoadSpeakerPreset = speakers.All(speaker => speakerableContainer.CanLoadSpeakerPreset(speaker.SpeakerPreset, this.IsSplitAssign));
            }
            else
            {
                CanLoadSpeakerPreset = false;
            }

            // Runs after the flag is updated, so base logic sees the new value.
            base.UpdateIsSelected(list);
        }

        public bool AssignSpeakerWay(IList<ISpeakerable> speakerables,
                                     IList<ISpeakerWay> speakerWays)
        {
            // Ways and speakerables are paired by index, so counts must match and be nonzero; for
            // example, two ways need exactly two speakerables.
            if (speakerWays.Count == 0 ||
                speakerables.Count != speakerWays.Count ||
                this.SpeakerableContainer == null)
                return false;

            // Every pair is checked before anything is assigned, so one incompatible pair leaves
            // all ways untouched.
            bool hasInvalidAssignment = speakerWays.Where((t, i) => !speakerables[i].CanBeAssignedBy(t)).Any();
            if (hasInvalidAssignment)
                return false;

            var ret = true;
            for (int i = 0; i < speakerWays.Count; i++)
            {
                // Assegna alla casse la speakerable e tentar di ottenere configurazione del canale
                if (!speakerWays[i].TryAssignSpeakerable(speakerables[i]))
                {
                    ret = false;
                    break;
                }

                // Loads the way's parent preset into the container, keyed by the speakerable's
                // global index and the way's index.
                if (!this.SpeakerableContainer.TryLoadSpeakerInfo(speakerWays[i].Parent.SpeakerPreset,
                                                                  speakerables[i].GlobalIndex,
                                                                  speakerWays[i].Index))
                {
                    ret = false;
                    // Undoes only this way's assignment; ways assigned in earlier iterations stay
                    // assigned.
                    speakerWays[i].TryAssignSpeakerable(null);
                    break;
                }
            }
            return ret;
        }

        public override bool TrySetIsSelected(bool doSelect)
        {
            // Deselection skips every check below.
            if (!doSelect)
                return base.TrySetIsSelected(false);

            if (!this.CanLoadSpeakerPreset)
                return false;

            var speakerableContainer = this.SpeakerableContainer;
            if (speakerableContainer == null)
                return false;

            var selectionHolder = this.SelectionHolder;
            if (selectionHolder == null)
                return false;

            // Groups the holder's selected ways by parent speaker; automatic assignment needs
            // exactly one group.
            var groupedBySpeaker = selectionHolder.SelectedItems.SelectManySpeakerWays()
                                                  .GroupBy(x => x.Parent)
                                                  .ToList();
            if (groupedBySpeaker.Count != 1)
                return base.TrySetIsSelected(true);

            var selection = groupedBySpeaker[0].ToList();

            // If any selected way has a non-null Member, the border falls back to plain selection.
            if (selection.Any(x => x.Member != null))
                return base.TrySetIsSelected(true);

            // When this border or the container already has assignments, the selection is cleared
            // and this border is selected normally.
            if (this.IsAssigned || speakerableContainer.HasAssignedWays)
            {
                selectionHolder.ClearSelectedItems();
                return base.TrySetIsSelected(true);
            }

            var speaker = groupedBySpeaker[0].Key;

            List<ISpeakerable> freeSpeakerables;
            // Requests as many free speakerables as there are selected ways; on failure, the
            // selection is cleared and false is returned.
            if (!speakerableContainer.TryGetFreeSpeakerables(speaker.SpeakerPreset,
                                                             selection.Count,
                                                             out freeSpeakerables,
                                                             this.IsSplitAssign))
            {
                selectionHolder.ClearSelectedItems();
                return false;
            }

            // Success returns true without calling base.TrySetIsSelected.
            if (this.AssignSpeakerWay(freeSpeakerables, selection))
                return true;

            selectionHolder.ClearSelectedItems();
            return false;
        }
    }
}
