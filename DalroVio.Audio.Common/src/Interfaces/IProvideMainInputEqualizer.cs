/*
 * Exposes a single main input equalizer.
 */
namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainInputEqualizer {
        IEqualizer MainInputEqualizer { get; }
    }
}
