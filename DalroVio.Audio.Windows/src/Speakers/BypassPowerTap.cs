using System;

namespace DalroVio.Audio.Windows.Speakers
{
    /// <summary>
    /// The transformer bypassed: the speaker is driven directly at its rated power.
    /// </summary>
    [Serializable]
    public class BypassPowerTap : BaseTransformerPowerTap
    {
        public BypassPowerTap(double power)
            : base(power)
        {
        }
    }
}
