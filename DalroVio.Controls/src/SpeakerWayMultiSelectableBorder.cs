/*
 * Border bound to one speaker way through the SpeakerWay property. Changing that property swaps
 * the old way out of the selection and swaps in the current item set. The adorner shows the way's
 * name, and assignment moves selection on as the speaker border does.
 */
using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Speakers;

namespace DalroVio.Controls
{
    public class SpeakerWayMultiSelectableBorder : BaseSpeakerMultiSelectableBorder
    {
        /// <summary>
        /// The change callback is static, so it forwards to the instance method below.
        /// </summary>
        public static readonly DependencyProperty SpeakerWayProperty = DependencyProperty.Register(
                "SpeakerWay",
                typeof(ISpeakerWay),
                typeof(SpeakerWayMultiSelectableBorder),
                new FrameworkPropertyMetadata(
                    null,
                    onSpeakerWayChanged));

        public ISpeakerWay SpeakerWay
        {
            get => (ISpeakerWay)GetValue(SpeakerWayProperty);
            set => SetValue(SpeakerWayProperty, value);
        }

        private static void onSpeakerWayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var castedThis = (SpeakerWayMultiSelectableBorder)d;
            castedThis.onSpeakerWayChanged(e);
        }

        private void onSpeakerWayChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only the previous way counts as old selection, while the new one is rebuilt from the
            // base items plus the current way. Changing from way A to way B therefore removes A
            // and adds the full set containing B.
            var oldSelection = new List<object>();
            if (e.OldValue != null)
                oldSelection.Add(e.OldValue);

            var newSelection = this.GetFullItemsToSelect();

            this.UpdateSelection(oldSelection, newSelection);
        }

        protected override string GetAdornerContent()
        {
            var speakerWay = this.SpeakerWay;
            if (speakerWay == null)
                return base.GetAdornerContent();

            return speakerWay.Name;
        }

        /// <summary>
        /// A null SpeakerWay leaves just the base items.
        /// </summary>
        protected override List<object> GetFullItemsToSelect()
        {
            var ret = base.GetFullItemsToSelect();
            var speaker = this.SpeakerWay;
            if (speaker != null)
                ret.Add(speaker);
            return ret;
        }

        protected override void OnIsAssignedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only IsEnabled is checked, so unlike the speaker border this also runs when unloaded
            // and when the new value is false.
            if (!this.IsEnabled)
                return;

            var next = GetNextValid();
            if (next != null)
                next.TrySetIsSelected(true);
            else
                this.TrySetIsSelected(false);

            base.OnIsAssignedChanged(e);
        }

        protected override void OnIsSelectedChanged(bool? oldValue, bool? newValue)
        {
            base.OnIsSelectedChanged(oldValue, newValue);
        }
    }
}
