/*
 * A public, parameterless subclass adding nothing to the shared input-equalizer editable layer.
 */
namespace DalroVio.Audio.Models.DSP4.InputEqualizer
{
    public class InputEqualizerEditableLayer : Models.InputEqualizer.InputEqualizerEditableLayer
    {
        #region Constructors

        public InputEqualizerEditableLayer() : base() { }

        #endregion
    }
}
