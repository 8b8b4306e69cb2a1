using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// Base of the Adau equalizers (input, output and the RMS limiter's frequency shaping): whether the
    /// preset's DSP program holds it, its lock state from the module's locking data and whether its
    /// controls stay unlocked while the module is locked.
    /// </summary>
    public abstract class AdauBasedEqualizer : Equalizer, ISimpleLockableComponentContainer, IProvideStateDetails
    {
        private bool m_Exist = true;
        private LockingType m_Locking;
        private bool m_EqControlsUnlocked;

        /// <summary>
        /// The channel the equalizer belongs to: the output equalizer's parent, the frequency shaping's
        /// limiter's channel. Input equalizers belong to the module and have none (null).
        /// </summary>
        public AdauBasedChannel Parent => this.ParentOrDefault<AdauBasedChannel>();

        /// <summary>
        /// Whether the preset's definition table holds this equalizer; its gain and delay components
        /// keep their own Exist.
        /// </summary>
        public bool Exist
        {
            get => m_Exist;
            set
            {
                if (m_Exist != value)
                {
                    m_Exist = value;
                    OnPropertyChanged(nameof(Exist));
                }
            }
        }

        public LockingType Locking
        {
            get => m_Locking;
            set
            {
                if (m_Locking != value)
                {
                    m_Locking = value;
                    OnPropertyChanged(nameof(Locking));
                }
            }
        }

        /// <summary>
        /// True when the equalizer's controls stay editable on a locked module (the locking data's
        /// "controls unlocked" flags).
        /// </summary>
        public bool EqControlsUnlocked
        {
            get => m_EqControlsUnlocked;
            set
            {
                if (m_EqControlsUnlocked != value)
                {
                    m_EqControlsUnlocked = value;
                    OnPropertyChanged(nameof(EqControlsUnlocked));
                }
            }
        }

        /// <summary>
        /// Puts the settings back to their defaults (gain, delay and every filter) when
        /// <paramref name="resetToDefault"/> is true; derived equalizers reset their own components too.
        /// </summary>
        public virtual void DefaultUiParameters(bool resetToDefault)
        {
            if (resetToDefault)
            {
                Reset();
            }
        }
    }
}
