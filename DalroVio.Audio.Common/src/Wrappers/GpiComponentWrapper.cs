/*
 * Wraps one GPI set by the constructor; only this class can reassign it.
 */
namespace DalroVio.Audio.Common.Wrappers
{
    using GPI;

    public class GpiComponentWrapper
    {
        public IGpi Gpi { get; private set; }

        public GpiComponentWrapper(IGpi gpi)
        {
            Gpi = gpi;
        }
    }
}
