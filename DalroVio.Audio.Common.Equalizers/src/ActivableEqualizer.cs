/*
 * Gives an equalizer an on/off state that callers can read through the Enable property. The
 * constructor builds the Enable component from the EqEnable state details. When the component
 * needs to push a change to the device, it calls InvokeSetEnable, which sends a SetEnable command
 * addressed to this block's path followed by ".Enable".
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Equalizers
{
    public abstract class ActivableEqualizer : Equalizer, ISupportEnable
    {
        #region Public Fields

        /// <summary>
        /// The enable field keeping trace of equalizer status
        /// </summary>
        public Enable m_Enable;

        #endregion

        #region Public Properties

        public Enable Enable => this.m_Enable;

        #endregion

        #region Constructors

        protected ActivableEqualizer(string blockId, IComponentContainer parent, Gain gain, Delay delay, Enable delayEnable, Polarity polarity)
            : base(blockId, parent, gain, delay, delayEnable, polarity)
        {
            // Runs after the base constructor, so the state details and block path are already set
            // up. The setter and IsNotInitializing are handed over as delegates, so no command is
            // built here.
            m_Enable = new Enable(this, GetStateDetails<bool>(StateDetailsEnum.EqEnable), InvokeSetEnable, IsNotInitializing, "Enable");
        }

        #endregion

        #region Private Methods

        private void InvokeSetEnable(bool enable) => base.InvokeCommand(new SetEnable(enable, base.GetBlockPath() + ".Enable"));

        #endregion
    }
}
