/*
 * Adds an on/off switch to the base equalizer. The constructor reads the EqEnable state details
 * and builds an Enable component. That component's change callback sends a SetEnable command
 * addressed to this block's path.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    #region usings

    using DalroVio.Audio.Common.Commands;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Base;

    #endregion

    /// <summary>
    /// Represents a Base equalizer equalizer which can be enabled
    /// </summary>
    /// <!-- Reviewed -->
    public abstract class ActivableEqualizer:Equalizer,ISupportEnable
    {
        /// <summary>
        /// Backing field for the Enable property, assigned once in the constructor.
        /// </summary>
        public Enable m_Enable;
        /// <summary>
        /// Enable component
        /// </summary>
        /// <!-- Reviewed -->
        public Enable Enable { get { return m_Enable; } }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <!-- Reviewed -->
        protected ActivableEqualizer(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, Polarity polarity)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
            #region Enable Definition
            var enableStateDetails = GetStateDetails<bool>(StateDetailsEnum.EqEnable);
            // The lambda runs on each change, and IsNotInitializing is passed alongside it. The
            // command target is built on every call, so a block path "Ch1.Eq" gives
            // "Ch1.Eq.Enable".
            m_Enable = new Enable(this, enableStateDetails, (enable) => InvokeCommand(new SetEnable(enable, string.Concat(GetBlockPath(), ".", "Enable"))), IsNotInitializing, "Enable");
            #endregion
        }   
    }
}
