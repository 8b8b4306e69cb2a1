using System;

using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Models.Adau.DigiModDspL
{
    /// <summary>
    /// Defines an algorithm for the DigiMod 3000DSPL device.
    /// </summary>
    public class DigiMod3000DspLModel : BaseDigiMod3000DspLModel, IActiveSpeakerModel
    {
        #region Public methods

        /// <summary>
        /// Gets the orientation.
        /// </summary>
        public virtual Graphics.Enums.Orientation Orientation => Graphics.Enums.Orientation.Horizontal;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DigiMod3000DspLModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="defaultPresets">The default presets.</param>
        public DigiMod3000DspLModel(params Audio.Entities.Presets.PresetEntry[] defaultPresets) : base(defaultPresets)
        {
        }

        #endregion
    }

    /// <summary>
    /// Defines an algorithm for the DigiMod 3000DSPL device.
    /// </summary>
    public class DigiMod3000DspLAmplifierModel : BaseDigiMod3000DspLModel
    {
        #region Public methods

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        public override String UniqueId => base.UniqueId + "_AMPLIFIER";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DigiMod3000DspLAmplifierModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="defaultPresets">The default presets.</param>
        public DigiMod3000DspLAmplifierModel(params Audio.Entities.Presets.PresetEntry[] defaultPresets) : base(defaultPresets)
        {
        }

        #endregion

        /// <summary>
        /// Creates the internal entity.
        /// </summary>
        /// <param name="id">The identity.</param>
        /// <returns>The instance of the entity.</returns>
        protected override IEntity InternalCreateEntity(Guid? id) => new Audio.Models.Adau.DigiMod.DigiModAmplifier(this, id);

        /// <summary>
        /// Gets the type of the model.
        /// </summary>
        /// <returns>The model type.</returns>
        public override Type GetCreateEntityType() => typeof(Audio.Models.Adau.DigiMod.DigiModAmplifier);
    }
}
