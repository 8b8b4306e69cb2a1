using System;

namespace DalroVio.Audio.Test.BurnInManagerSmall
{
    /// <summary>
    /// One phase of a DUT's production routing: the type of station it passes (an enSystemType
    /// name such as "CFP" or "HV"). A session records the phase it ran in; a routing file lists
    /// the phases in their order.
    /// </summary>
    [Serializable]
    public class BurnIn_Routing
    {
        public string Phase { get; set; }

        public BurnIn_Routing()
        {
            Phase = "";
        }

        public BurnIn_Routing(string SystemType)
        {
            Phase = SystemType;
        }
    }
}
