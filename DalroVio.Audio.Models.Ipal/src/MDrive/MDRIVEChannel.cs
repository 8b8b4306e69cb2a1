/*
 * Builds an MDRIVE channel by overriding the IPALChannel factory methods so that each child block
 * is created as its MDRIVE-specific type, with the channel passed as parent. The constructor only
 * forwards the wrapper and index to the base class. Every factory call creates a new object, and
 * none is cached in this class.
 */
using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.Audio.Models.Ipal.IPAL.Childs;
using DalroVio.Audio.Models.Ipal.IPAL.Equalizer;
using DalroVio.Audio.Models.Ipal.IPAL.Limiters;
using DalroVio.Audio.Models.Ipal.IPAL.Speaker;
using DalroVio.Audio.Models.Ipal.MDrive.Childs;
using DalroVio.Audio.Models.Ipal.MDrive.Limiters;
using DalroVio.Audio.Models.Ipal.MDrive.Speaker;
using System;

namespace DalroVio.Audio.Models.Ipal.MDrive
{
    public class MDRIVEChannel : IPALChannel
    {
        #region Object's ctors and dtor

        /// <summary>
        /// The parent wrapper and the index go straight to IPALChannel, and no MDRIVE-specific
        /// state is added.
        /// </summary>
        public MDRIVEChannel(IpalWrapper parent, int index)
            : base(parent, index)
        { }

        #endregion

        #region Protected overriden methods

        /// <summary>
        /// The equalizer is the only block created as the plain IPAL type, with no MDRIVE subclass.
        /// </summary>
        protected override IPALEqualizer getEqualizer()
        {
            return new IPALEqualizer(this);
        }

        /// <summary>
        /// Like every factory below, this passes the channel itself as parent, which the limiter
        /// constructors take as their IComponentContainer.
        /// </summary>
        protected override IPALClipLimiter getClipLimiter()
        {
            return new MDRIVEClipLimiter(this);
        }

        /// <summary>
        /// Returns a new MDRIVECurrentClamp on each call, so each call also gets that class's
        /// shared static settings register.
        /// </summary>
        protected override IPALCurrentClamp getCurrentClamp()
        {
            return new MDRIVECurrentClamp(this);
        }

        protected override IPALPowerLimiter getPowerLimiter()
        {
            return new MDRIVEPowerLimiter(this);
        }

        protected override IPALThermalLimiter getThermalLimiter()
        {
            return new MDRIVEThermalLimiter(this);
        }

        protected override IPALCurrentLimiter getCurrentLimiter()
        {
            return new MDRIVECurrentLimiter(this);
        }

        protected override IPALExcursionLimiter getExcursionLimiter()
        {
            return new MDRIVEExcursionLimiter(this);
        }

        protected override IPALVoltageRMSLimiter getVoltageRMSLimiter()
        {
            return new MDRIVEVoltageRMSLimiter(this);
        }

        protected override IPALVoltagePeakLimiter getVoltagePeakLimiter()
        {
            return new MDRIVEVoltagePeakLimiter(this);
        }

        /// <summary>
        /// The speaker, the dynamic pressure control and the gate below come from the MDrive
        /// speaker and child namespaces imported above.
        /// </summary>
        protected override PhysicalSpeaker getPhysicalSpeaker()
        {
            return new MDRIVEPhysicalSpeaker(this);
        }

        protected override DynamicPressureControl getDynamicPressureControl()
        {
            return new MDRIVEDynamicPressureControl(this);
        }

        protected override IPALGate getGate()
        {
            return new MDRIVEGate(this);
        }

        #endregion
    }
}
