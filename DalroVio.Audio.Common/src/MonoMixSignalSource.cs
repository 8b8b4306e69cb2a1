/*
 * Represents a mono mix of two signal sources and derives its description and its tapping patch
 * from the left and right inputs. UpdateMonoMix swaps the inputs and moves the PropertyChanged
 * subscription from old to new digital inputs. On any change it recomputes the tapping and raises
 * Description. While an input is assigned, a change to its tapped device or channel reruns the
 * same tapping update. DisposeComponents removes both subscriptions before base disposal.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using System.ComponentModel;

namespace DalroVio.Audio.Common
{
    public class MonoMixSignalSource : DigitalSignalSource
    {
        private ISignalSource m_leftSource;

        public ISignalSource LeftSource
        {
            get
            {
                return m_leftSource;
            }
            private set
            {
                // Reference comparison: reassigning the same instance raises no notification.
                if (m_leftSource == value)
                {
                    return;
                }

                m_leftSource = value;

                OnPropertyChanged(nameof(LeftSource));
            }
        }

        private ISignalSource m_rightSource;

        public ISignalSource RightSource
        {
            get
            {
                return m_rightSource;
            }
            private set
            {
                if (m_rightSource == value)
                {
                    return;
                }

                m_rightSource = value;

                OnPropertyChanged(nameof(RightSource));
            }
        }

        /// <summary>
        /// Uses whichever side has text; e.g. "In 1" and "In 2" give "In 1 + In 2". If both are
        /// empty, the right value is returned, which may be null.
        /// </summary>
        public override string Description
        {
            get
            {
                string left = LeftSource?.Description;
                string right = RightSource?.Description;

                if (string.IsNullOrEmpty(left))
                {
                    return right;
                }
                else if (string.IsNullOrEmpty(right))
                {
                    return left;
                }
                else
                {
                    return left + " + " + right;
                }
            }
        }

        public MonoMixSignalSource(string blockId, IComponentContainer parent, int offset=0) : base(blockId, parent, offset)
        {
            LocalizationId = nameof(MonoMixSignalSource).ToLower();
        }

        private void Digital_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only tapping-related properties trigger a recompute; other changes on an input are
            // ignored.
            if(e.PropertyName == nameof(DigitalSignalSource.TappedDevice) || e.PropertyName == nameof(DigitalSignalSource.TappedChannel))
                updateDante();
        }

        private void updateDante()
        {
            string device = string.Empty;
            string channel = string.Empty;

            // Both inputs must be digital; otherwise the tapping is set with empty device and
            // channel strings.
            if(LeftSource is DigitalSignalSource left && RightSource is DigitalSignalSource right)
            {
                // A shared device is shown once; e.g. devices A and B give "A + B", and channels
                // "3" and empty give "3 + -".
                device = (left.TappedDevice == right.TappedDevice) ? left.TappedDevice : left.TappedDevice + " + " + right.TappedDevice;
                channel = ((string.IsNullOrEmpty(left.TappedChannel)) ? "-" : left.TappedChannel) + " + " + ((string.IsNullOrEmpty(right.TappedChannel)) ? "-" : right.TappedChannel);

                // When both channels are missing, the result collapses to a single "-".
                if (channel == "- + -")
                {
                    channel = "-";
                }
            }
            
            Tapping.IsPaused = true;
            Tapping.EditableState = new Wrapper.Audinate.Models.PatchingData(channel, device);
            Tapping.IsPaused = false;
        }

        protected override void DisposeComponents()
        {
            if (RightSource is DigitalSignalSource right)
            {
                right.PropertyChanged -= Digital_PropertyChanged;
            }

            if (LeftSource is DigitalSignalSource left)
            {
                left.PropertyChanged -= Digital_PropertyChanged;
            }

            base.DisposeComponents();
        }

        /// <summary>
        /// Returns true when either input reference changed; the tapping recompute and Description
        /// notification happen once even when both sides changed.
        /// </summary>
        public bool UpdateMonoMix(ISignalSource left, ISignalSource right)
        {
            bool dirty = false;

            if (LeftSource != left)
            {
                // Unsubscribe before replacing, so the old input stops driving this mix's tapping;
                // non-digital inputs were never subscribed.
                if (LeftSource is DigitalSignalSource oldLeft)
                {
                    oldLeft.PropertyChanged -= Digital_PropertyChanged;
                }
                LeftSource = left;
                if (LeftSource is DigitalSignalSource newLeft)
                {
                    newLeft.PropertyChanged += Digital_PropertyChanged;
                }

                dirty = true;
            }

            if (RightSource != right)
            {
                if (RightSource is DigitalSignalSource oldRight)
                {
                    oldRight.PropertyChanged -= Digital_PropertyChanged;
                }
                RightSource = right;
                if (RightSource is DigitalSignalSource newRight)
                {
                    newRight.PropertyChanged += Digital_PropertyChanged;
                }

                dirty = true;
            }

            if (dirty)
            {
                updateDante();
                OnPropertyChanged(nameof(Description));
            }

            return dirty;
        }
    }

}
