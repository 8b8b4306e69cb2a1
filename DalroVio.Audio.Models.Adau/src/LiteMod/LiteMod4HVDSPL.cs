/*
 * Declares the 4HV-DSP-L speaker and amplifier models on a shared BaseLiteMod4HvDspL base. The
 * speaker reports a horizontal orientation, while the amplifier creates LiteModAmplifier entities
 * and appends _AMPLIFIER to its id.
 */
using System;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Graphics.Enums;
using DalroVio.Entities;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Adau;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.LiteMod
{
    public class LiteMod4HvDspL : BaseLiteMod4HvDspL, IActiveSpeakerModel
    {
        #region IActiveSpeakerModel 
        public virtual Orientation Orientation
        {
            get { return Orientation.Horizontal; }
        }
        #endregion

        public LiteMod4HvDspL() : base()
        {}

        public LiteMod4HvDspL(params PresetEntry[] defaultPresets) : base(defaultPresets)
        {}
    }

    public class LiteMod4HvDspLAmplifier : BaseLiteMod4HvDspL
    {
        #region p
        public override string UniqueId
        {
            // Keeps the amplifier id apart from the speaker model's id, which comes from the same
            // base.
            get { return base.UniqueId + "_AMPLIFIER"; }
        }
        #endregion

        public LiteMod4HvDspLAmplifier() : base()
        {}

        public LiteMod4HvDspLAmplifier(params PresetEntry[] defaultPresets) : base(defaultPresets)
        {}

        #region InternalCreateEntity
        /// <summary>
        /// Kept paired with GetCreateEntityType below, which reports the same LiteModAmplifier
        /// type.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new LiteModAmplifier(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(LiteModAmplifier);
        }
        #endregion
    }
}
