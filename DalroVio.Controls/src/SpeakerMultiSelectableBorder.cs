/*
 * Border for a single speaker item. Its adorner shows the speaker's ways names. When it becomes
 * assigned, it hands selection to the next valid border, or clears its own selection when there is
 * none.
 */
using System.Windows;
using DalroVio.Windows.Speakers;

namespace DalroVio.Controls
{
    public class SpeakerMultiSelectableBorder : BaseSpeakerMultiSelectableBorder
    {
        protected override string GetAdornerContent()
        {
            var speaker = this.ItemToSelect as ISpeaker;
            if (speaker == null)
                return base.GetAdornerContent();

            // Falls back to the base adorner text when the item is not an ISpeaker.
            return speaker.WaysNames;
        }

        protected override void OnIsAssignedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Disabled or unloaded borders, and assignments being cleared, return before reaching
            // the base handler.
            if (!this.IsEnabled ||
                !this.IsLoaded ||
                !(bool) e.NewValue)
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
