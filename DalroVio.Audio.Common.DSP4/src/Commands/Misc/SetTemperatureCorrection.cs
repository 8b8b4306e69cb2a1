using DalroVio.Audio;

namespace DalroVio.Audio.Common.DSP4.Commands.Misc
{
    /// <summary>
    /// Writes the temperature correction scale factor of one module.
    /// </summary>
    public class SetTemperatureCorrection : BaseCommand
    {
        public ModuleIdentifier Module { get; private set; }
        public float Value { get; private set; }

        public SetTemperatureCorrection(ModuleIdentifier module, float value)
        {
            Module = module;
            Value = value;
        }
    }
}
