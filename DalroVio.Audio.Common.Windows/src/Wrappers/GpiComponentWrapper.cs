using DalroVio.Audio.Common.Windows.GPI;

namespace DalroVio.Audio.Common.Windows.Wrappers
{
    /// <summary>
    /// Wraps one GPI of a device so a physical control can find it; the GPI is fixed at construction.
    /// </summary>
    public class GpiComponentWrapper
    {
        public IGpi Gpi { get; private set; }

        public GpiComponentWrapper(IGpi gpi)
        {
            Gpi = gpi;
        }
    }
}
