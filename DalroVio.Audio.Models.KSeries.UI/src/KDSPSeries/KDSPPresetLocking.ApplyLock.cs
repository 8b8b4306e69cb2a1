namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// The part of the KDSP preset-locking view that applies the lock codes typed by the user (the
    /// Lock buttons and Enter in the code boxes call these).
    /// </summary>
    public partial class KDSPPresetLocking
    {
        /// <summary>
        /// Sends the "Lock all" code to the four lockers (general, common, channel 1 and channel
        /// 2), so they all share one code, which is what the global unlock view expects. The code
        /// box is then cleared.
        /// </summary>
        private void ApplyGlobalLock()
        {
            if (DataContext is KDSPAmplifier amplifier)
            {
                string password = textBoxGlobalLock.Text;
                SetLockCode(amplifier.GeneralLockCode, password);
                SetLockCode(amplifier.CommonLockCode, password);
                SetLockCode(((KDSPChannel)amplifier.Modules[0].Channels[0]).ChannelLockCode, password);
                SetLockCode(((KDSPChannel)amplifier.Modules[0].Channels[1]).ChannelLockCode, password);
                textBoxGlobalLock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// Sends the typed code to the amplifier's general locker: an empty code unlocks it, any
        /// other locks it (or re-locks it with the new code). The code box is then cleared.
        /// </summary>
        private void ApplyGeneralLock()
        {
            if (DataContext is KDSPAmplifier amplifier)
            {
                SetLockCode(amplifier.GeneralLockCode, textBoxGeneralLock.Text);
                textBoxGeneralLock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// The same for the common locker.
        /// </summary>
        private void ApplyCommonLock()
        {
            if (DataContext is KDSPAmplifier amplifier)
            {
                SetLockCode(amplifier.CommonLockCode, textBoxCommonLock.Text);
                textBoxCommonLock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// The same for channel 1's locker (Channels[0] of Modules[0], as SetLockingState reads it).
        /// </summary>
        private void ApplyChannel1Lock()
        {
            if (DataContext is KDSPAmplifier amplifier)
            {
                SetLockCode(((KDSPChannel)amplifier.Modules[0].Channels[0]).ChannelLockCode, textBoxChannel1Lock.Text);
                textBoxChannel1Lock.Text = string.Empty;
                SetFocus();
            }
        }

        /// <summary>
        /// The same for channel 2's locker (Channels[1] of Modules[0]).
        /// </summary>
        private void ApplyChannel2Lock()
        {
            if (DataContext is KDSPAmplifier amplifier)
            {
                SetLockCode(((KDSPChannel)amplifier.Modules[0].Channels[1]).ChannelLockCode, textBoxChannel2Lock.Text);
                textBoxChannel2Lock.Text = string.Empty;
                SetFocus();
            }
        }
    }
}
