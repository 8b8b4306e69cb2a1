/*
 * Decides whether this bordered item may join a multi-selection and, when the selected ways all
 * belong to one speaker, tries to assign them to the container instead of only selecting.
 * UpdateIsSelected recomputes the read-only CanLoadSpeakerPreset flag from the attached container,
 * and TrySetIsSelected uses that flag as its first gate before any assignment. The container and
 * the split-assign choice come in through dependency properties, so both can be bound from markup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Controls;

namespace DalroVio.Audio.Controls
{
    public class SpeakerableMultiSelectableBorder : BaseSpeakerMultiSelectableBorder
    {
        /// <summary>
        /// Key for the read-only flag; only this class and subclasses can set it, through the
        /// protected setter.
        /// </summary>
        public static readonly DependencyPropertyKey CanLoadSpeakerPresetPropertyKey;
        public static readonly DependencyProperty CanLoadSpeakerPresetProperty;

        public static readonly DependencyProperty SpeakerableContainerProperty;
        public static readonly DependencyProperty IsSplitAssignProperty;


        public ISpeakerableContainer SpeakerableContainer
        {
            get
            {
                return (ISpeakerableContainer)GetValue(SpeakerableContainerProperty);
            }
            set
            {
                SetValue(SpeakerableContainerProperty, value);
            }
        }

        public bool IsSplitAssign
        {
            get
            {
                return (bool)GetValue(IsSplitAssignProperty);
            }
            set
            {
                SetValue(IsSplitAssignProperty, value);
            }
        }

        public bool CanLoadSpeakerPreset
        {
            get
            {
                return (bool)GetValue(CanLoadSpeakerPresetProperty);
            }
            protected set
            {
                SetValue(CanLoadSpeakerPresetPropertyKey, value);
            }
        }


        static SpeakerableMultiSelectableBorder()
        {
            // Defaults to true, so until UpdateIsSelected runs the border counts as loadable even
            // without a container.
            CanLoadSpeakerPresetPropertyKey = DependencyProperty.RegisterReadOnly("CanLoadSpeakerPreset", typeof(bool), typeof(SpeakerableMultiSelectableBorder), new FrameworkPropertyMetadata(true));
            CanLoadSpeakerPresetProperty = CanLoadSpeakerPresetPropertyKey.DependencyProperty;

            SpeakerableContainerProperty = DependencyProperty.Register("SpeakerableContainer", typeof(ISpeakerableContainer), typeof(SpeakerableMultiSelectableBorder), new FrameworkPropertyMetadata(null));
            IsSplitAssignProperty = DependencyProperty.Register("IsSplitAssign", typeof(bool), typeof(SpeakerableMultiSelectableBorder), new FrameworkPropertyMetadata(false));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SpeakerableMultiSelectableBorder), new FrameworkPropertyMetadata(typeof(SpeakerableMultiSelectableBorder)));
        }


        protected override void UpdateIsSelected(IList list)
        {
            ISpeakerableContainer container = this.SpeakerableContainer;
            if (container != null)
            {                
                var speakers = list.SelectSpeakers();
                // All is true on an empty sequence, so a list with no speakers sets the flag to
                // true; a single speaker failing any one of the three container checks sets it to
                // false.
                CanLoadSpeakerPreset = speakers.All(speaker => container.CanLoadSpeakerPreset(speaker.SpeakerPreset, IsSplitAssign) &&
                                                               container.CanAssignGroups(speaker.Groups) &&
                                                               container.CanAssignZones(speaker.Zones));
            }
            else
            {
                CanLoadSpeakerPreset = false;
            }
            // Runs after the flag is set, whichever branch was taken.
            base.UpdateIsSelected(list);
        }


        public override bool TrySetIsSelected(bool doSelect)
        {
            // Deselecting skips every gate below.
            if (!doSelect)
            {
                return base.TrySetIsSelected(false);
            }

            if (!CanLoadSpeakerPreset)
            {
                return false;
            }

            ISpeakerableContainer container = this.SpeakerableContainer;
            if (container == null)
            {
                return false;
            }

            var selectionHolder = this.SelectionHolder;
            if (selectionHolder == null)
            {
                return false;
            }

            // Groups the selected ways by their parent speaker; zero or several speakers mean no
            // assignment is attempted, only plain selection.
            var groups = selectionHolder.SelectedItems.SelectManySpeakerWays().GroupBy(x => x.Parent).ToList();
            if (groups.Count != 1)
            {
                return base.TrySetIsSelected(true);
            }

            var speakerWays = groups[0].ToList();


            // "Disabilito lo split Assign in caso sia presente almeno un elemento"
            if (speakerWays.Any(x => x.Member != null))
            {
                return base.TrySetIsSelected(true);
            }

            // When something is already assigned, the current selection is cleared so this border
            // is selected alone rather than a new assignment being made.
            if (IsAssigned || container.HasAssignedWays)
            {
                selectionHolder.ClearSelectedItems();
                return base.TrySetIsSelected(true);
            }

            var speaker = groups[0].Key;
            bool splitAssign;
            // A speaker with zones is assigned only whole and never split: with 3 ways and only 2
            // selected, the check below fails and selection is refused.
            if (speaker.Zones.Count > 0)
            {
                if (!speaker.Ways.All(x => speakerWays.Contains(x)))
                {
                    return false;
                }
                splitAssign = false;
            }
            else
            {
                splitAssign = IsSplitAssign;
            }
            // On success the base selection is never called; the assignment itself is the result.
            if (container.Assign(speakerWays, splitAssign))
            {
                return true;
            }

            // A failed assignment clears the whole selection and reports that nothing was
            // selected.
            selectionHolder.ClearSelectedItems();
            return false;
        }


    }
}
